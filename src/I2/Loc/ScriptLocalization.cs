/*
 * Exposes fixed translation terms as static string properties. Each property read calls Get with a
 * literal term, so nothing is cached and the text reflects LocalizationManager at the moment of
 * reading. The Get overloads all forward to GetTermTranslation and differ only in which arguments
 * the caller supplies and which are filled with fixed defaults. Adding a term means adding one
 * property that passes the exact term text.
 */
using UnityEngine;

namespace I2.Loc
{
	public static class ScriptLocalization
	{
		/// <summary>
		/// Property names are not the keys. The literal passed to Get is the term, while the names
		/// replace spaces with underscores and can drop words, as the last property shows.
		/// </summary>
		public static string Are_you_sure_you_want_to_delete_this_profile { get { return Get("Are you sure you want to delete this profile"); } }
		public static string Back { get { return Get("Back"); } }
		public static string Bank { get { return Get("Bank"); } }
		public static string Buy_Items { get { return Get("Buy Items"); } }
		public static string Cancel { get { return Get("Cancel"); } }
		public static string Completed { get { return Get("Completed"); } }
		public static string ConfirmQuit { get { return Get("ConfirmQuit"); } }
		public static string Create { get { return Get("Create"); } }
		public static string Custom_Cursor { get { return Get("Custom Cursor"); } }
		public static string Delete { get { return Get("Delete"); } }
		public static string Enter_a_profile_name { get { return Get("Enter a profile name"); } }
		public static string Enter_name { get { return Get("Enter name"); } }
		public static string Exit { get { return Get("Exit"); } }
		public static string FAILED { get { return Get("FAILED"); } }
		public static string Fullscreen { get { return Get("Fullscreen"); } }
		public static string Gold { get { return Get("Gold"); } }
		public static string Gold_Bonus { get { return Get("Gold Bonus"); } }
		public static string Gold_Coins { get { return Get("Gold Coins"); } }
		public static string Gold_Tiles { get { return Get("Gold Tiles"); } }
		public static string Highest_Level { get { return Get("Highest Level"); } }
		public static string Language { get { return Get("Language"); } }
		public static string Level { get { return Get("Level"); } }
		public static string Level_Score { get { return Get("Level Score"); } }
		public static string LiberationSans_SDF { get { return Get("LiberationSans SDF"); } }
		public static string Lucky_Clovers { get { return Get("Lucky Clovers"); } }
		public static string Map { get { return Get("Map"); } }
		public static string Mode { get { return Get("Mode"); } }
		public static string Music { get { return Get("Music"); } }
		public static string NOTIFY { get { return Get("NOTIFY"); } }
		public static string New_High_Score { get { return Get("New High Score"); } }
		public static string No { get { return Get("No"); } }
		public static string Now_available_for_purchase { get { return Get("Now available for purchase"); } }
		public static string OK { get { return Get("OK"); } }
		public static string Options { get { return Get("Options"); } }
		public static string Play { get { return Get("Play"); } }
		public static string Player_Profile { get { return Get("Player Profile"); } }
		public static string Profile { get { return Get("Profile"); } }
		public static string Profiles { get { return Get("Profiles"); } }
		public static string Purchase { get { return Get("Purchase"); } }
		public static string Quit { get { return Get("Quit"); } }
		public static string RESULTS { get { return Get("RESULTS"); } }
		public static string Relaxed { get { return Get("Relaxed"); } }
		public static string Relaxed_Mode { get { return Get("Relaxed Mode"); } }
		public static string START { get { return Get("START"); } }
		public static string Score { get { return Get("Score"); } }
		public static string Sounds { get { return Get("Sounds"); } }
		public static string Store { get { return Get("Store"); } }
		public static string TTBolt { get { return Get("TTBolt"); } }
		public static string TTRock { get { return Get("TTRock"); } }
		public static string TTSingle { get { return Get("TTSingle"); } }
		public static string TTWeb { get { return Get("TTWeb"); } }
		public static string Time_Left { get { return Get("Time Left"); } }
		public static string Time_Used { get { return Get("Time Used"); } }
		public static string Timed { get { return Get("Timed"); } }
		public static string Total_Gold { get { return Get("Total Gold"); } }
		public static string Total_High_Score { get { return Get("Total High Score"); } }
		public static string Yes { get { return Get("Yes"); } }
		/// <summary>
		/// The property name ends at Try_again while its term continues through "relaxed mode".
		/// Searching for the full term text therefore finds only this literal, not the name.
		/// </summary>
		public static string You_failed_to_complete_the_level_in_time_Try_again { get { return Get("You failed to complete the level in time Try again or play in relaxed mode"); } }
		
		/// <summary>
		/// This is the shortest form. Right-to-left fixing follows
		/// LocalizationManager.IsRight2Left, the max line length argument is 0 and ignoreNumbers is
		/// false.
		/// </summary>
		public static string Get (string Term)
		{
			return LocalizationManager.GetTermTranslation (Term, LocalizationManager.IsRight2Left, 0, false);
		}

		/// <summary>
		/// Lets the caller force or suppress the right-to-left fix regardless of IsRight2Left. Line
		/// length stays 0 and ignoreNumbers stays false.
		/// </summary>
		public static string Get (string Term, bool FixForRTL)
		{
			return LocalizationManager.GetTermTranslation (Term, FixForRTL, 0, false);
		}

		/// <summary>
		/// Adds a caller-chosen max line length for the right-to-left fix; ignoreNumbers stays
		/// false.
		/// </summary>
		public static string Get (string Term, bool FixForRTL, int maxLineLengthForRTL)
		{
			return LocalizationManager.GetTermTranslation (Term, FixForRTL, maxLineLengthForRTL, false);
		}

		/// <summary>
		/// This is the full form: every argument goes straight to GetTermTranslation, so the other
		/// overloads are this one with fixed defaults.
		/// </summary>
		public static string Get (string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers)
		{
			return LocalizationManager.GetTermTranslation (Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers);
		}
	}
}
