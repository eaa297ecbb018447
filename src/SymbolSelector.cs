/*
 * Turns mouse input into selection messages for one symbol, using a 66-unit square centered on the
 * object as its hit area. Input is ignored while the symbol is pending a fall, falling, popping,
 * webbed or untiled, while its tile can't be matched or is under a bonus hover, or while
 * Globals.AllowInput is false.
 */
using UnityEngine;

[RequireComponent (typeof (Symbol))]
[RequireComponent (typeof (Fall))]
public class SymbolSelector : MonoBehaviour
{
    bool mIsSelected;
    Symbol mSymbol;
    Fall mFall;

    void Awake ()
    {
        mSymbol = GetComponent<Symbol> ();
        mFall = GetComponent<Fall> ();
    }
    // Update is called once per frame
    void Update ()
    {
        if (mSymbol.IsPendingFall () || mFall.IsFalling ()) { return; }

        if (mSymbol.MyTile == null) { return;}

        if (!mSymbol.MyTile.CanBeMatched ()) {return;}

        if (mSymbol.IsWeb ()) { return; }

        if (mSymbol.MyTile.IsBonusHover()) { return; }

        if (mSymbol.IsPopping ()) { return;}

        if (!Globals.AllowInput) { return; }

        if (Input.GetMouseButtonDown (0)) {
            // 66 / 2 is integer 33, so the area is half-open: x runs from pos-33 up to, but not
            // including, pos+33.
            if (Globals.mousePosition.x >= transform.position.x - (66 / 2)) {
                if (Globals.mousePosition.x < transform.position.x + (66 / 2)) {
                    if (Globals.mousePosition.y >= transform.position.y - (66 / 2)) {
                        if (Globals.mousePosition.y < transform.position.y + (66 / 2)) {
                            // Setting mIsSelected here stops the hover block below from also
                            // sending SYM_HOVERED in the same frame.
                            mIsSelected = true;
							com.ootii.Messages.MessageDispatcher.SendMessageData( "SYM_SELECTED", this.gameObject );
                        }
                    }
                }
            }
        }


        if (Globals.mousePosition.x >= transform.position.x - (66 / 2)) {
            if (Globals.mousePosition.x < transform.position.x + (66 / 2)) {
                if (Globals.mousePosition.y >= transform.position.y - (66 / 2)) {
                    if (Globals.mousePosition.y < transform.position.y + (66 / 2)) {

                        mSymbol.Focus ();

                        if (Input.GetMouseButton(0)) {
                            // While the button is held, entering an unselected symbol sends
                            // SYM_HOVERED once; releasing the button or leaving the square resets
                            // the flag.
                            if (!mIsSelected) {
								com.ootii.Messages.MessageDispatcher.SendMessageData("SYM_HOVERED", this.gameObject );
                                mIsSelected = true;
                            }
                        } else {
                            mIsSelected = false;
                        }

                        return;
                    }
                }
            }
        }

        mSymbol.LostFocus ();
        mIsSelected = false;
    }


}
