/*
 * Level definition asset made from the Levels/Data menu: id, background, a time value, a move
 * count, music, and text fields for symbols, objectives and per-cell grids whose codes are given
 * in each field's tooltip. Nothing here parses those strings.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "LevelData", menuName = "Levels/Data", order = 1)]
public class LevelAsset : ScriptableObject {

	public int mLevelId;
	public int mBackgroundId;
	public float mTime;
	public int mMoves;

	public AudioClip mMusicClip;

	[Tooltip("comma deliminited list of symbols available to use on this world")]
	public string SymbolsUsed = string.Empty;

	[Tooltip("comma deliminited list of objectives (qty, sym, bool, bool, bool")]
	public string Objectives = string.Empty;

	/// <summary>
	/// The grid fields show as text areas of 13 to 15 lines in the inspector.
	/// </summary>
	[TextArea (13, 15)]
	[Tooltip("0 = no tile, 1 = tile exists, 2 = web")]
	public string Tiles = string.Empty;

	[TextArea (13, 15)]
	[Tooltip("0 = random(if tile exists), any valud number = that symbol")]
	public string Symbols = string.Empty;

	[TextArea (13, 15)]
	[Tooltip("0 = regular tile if tile exists, 1 = gold tile")]
	public string GoldTiles = string.Empty;

	[TextArea (13, 15)]
	[Tooltip("0 = regular tile if tile exists, 1 = rock tile, 2 = rock tile 2")]
	public string RockTiles = string.Empty;
}
