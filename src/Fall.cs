/*
 * Moves a symbol down the grid under gravity until it settles in a free tile. Drop, or an expiring
 * start timer, sets mFalling. Each frame, Move then speeds the symbol up, steps its local position
 * and gives way to any overlapping symbol. It then asks TileManager which tile holds the new
 * position, and claims a tile and snaps to its row once the way down is blocked.
 */
using UnityEngine;

public class Fall : MonoBehaviour {
    public float mTopSpeed = 1.0f;

    public int mTargetTileId;

    public Vector3 mAcceleration;

    public float mDelay;

    Vector3 mVelocity;

    Vector3 mNewPos;

    bool mFalling;

    float mStartTimer;

    Symbol mSymbol;

	// Use this for initialization
	public void Awake () {
        mSymbol = GetComponent<Symbol>();
	}

    public bool IsFalling()
    {
        return mFalling;
    }

    public void Drop()
    {
        mFalling = true;
        mVelocity = new Vector3();
        mNewPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update () {
        Move();
	}

    public void Move()
    {
        if (mStartTimer > 0.0f)
        {
            mStartTimer -= Time.deltaTime;
            if (mStartTimer <= 0.0f)
            {
                mFalling = true;
                mVelocity = new Vector3();
                mNewPos = transform.localPosition;
            }
        }

        if (mFalling)
        {

            float dt = Time.deltaTime;

            // Caps the step at 0.05 seconds, so a slow frame cannot carry the symbol through a
            // tile.
            if (dt > 0.05f)
                dt = 0.05f;

            mVelocity.y += mAcceleration.y * dt;

            // Only downward speed is clamped, so mAcceleration.y is expected to be negative.
            if (mVelocity.y < -mTopSpeed)
            {
                mVelocity.y = -mTopSpeed;
            }

            mNewPos.y += mVelocity.y * dt;

			// check for tile collision
			Symbol sym = SymbolManager.Instance.GetOverlapping (mSymbol);

			if (sym != null) 
			{
				// On overlap the step is undone and the symbol takes the other symbol's velocity,
				// so stacked symbols fall together.
				mNewPos.y -= mVelocity.y * dt; 

				mVelocity.y = sym.GetComponent<Fall>().GetVelocity ();
			}

            Tile tile = TileManager.Instance.FindTileByPos(mNewPos);

            // Finding no tile means the symbol has moved past the grid. The step is undone, and if
            // there is still no tile, the position is nudged up one unit before the tile is
            // claimed.
            if (tile == null)
            {
                mNewPos.y -= mVelocity.y * dt; // restore

                tile = TileManager.Instance.FindTileByPos(mNewPos);

                if (tile == null)
                {
                    mNewPos.y += 1;

                    tile = TileManager.Instance.FindTileByPos(mNewPos);
                }

                tile.MySymbol = GetComponent<Symbol>();
                tile.MySymbol.MyTile = tile;

                // Rows sit 66 units apart with row 0 at y 0, so row 2 snaps to y -132.
                mNewPos.y = -(66.0f * tile.Row);
                mFalling = false;

                transform.localPosition = mNewPos;

                return;
            }
            else if (tile.MySymbol != null)
            {
                // The target tile is occupied, so the symbol lands in the tile above if that one
                // is free. With no tile above, the speed drops to zero and the symbol keeps
                // falling.
                tile = TileManager.Instance.GetNeighborUp(tile);

                if (tile == null)
                {
                    mVelocity.y = 0;
                    return;
                }

                if (tile.MySymbol != null)
                {
                    return;
                }

                tile.MySymbol = GetComponent<Symbol>();
                tile.MySymbol.MyTile = tile;

                mNewPos.y = -(66.0f * tile.Row);
                mFalling = false;
            }

            transform.localPosition = mNewPos;

        }
    }

    public float GetVelocity()
    {
        return mVelocity.y;
    }
}
