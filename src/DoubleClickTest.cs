/*
 * Detects a double click on the symbol this component sits on and reports it to the Game object
 * through OnSymDoubleClicked. Update polls every frame while input is allowed. A press inside the
 * hit box arms one_click, and a second press there within delay seconds fires the callback.
 */
using UnityEngine;

[RequireComponent(typeof(Symbol))]
public class DoubleClickTest : MonoBehaviour {

Symbol mSymbol;

    private bool one_click = false;
    private float timer_for_double_click = 0;
    float delay = 0.25f;

    // Use this for initialization
    void Awake ()
    {
        mSymbol = GetComponent<Symbol>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        CheckDoubleClick();
    }

    public void CheckDoubleClick()
    {
        if (!Globals.AllowInput)
        {
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // The four checks form a 66 by 66 box centred on the symbol, with the left and bottom
            // edges included.
            if (Globals.mousePosition.x >= transform.position.x - 33)
            {
                if (Globals.mousePosition.x < transform.position.x + 33)
                {
                    if (Globals.mousePosition.y >= transform.position.y - 33)
                    {
                        if (Globals.mousePosition.y < transform.position.y + 33)
                        {
                            if (!one_click) {
                                one_click = true;
                                timer_for_double_click = Time.time;
                            }
                            else {
                                one_click = false;
                                FindObjectOfType<Game>().OnSymDoubleClicked(mSymbol);
                            }
                        }
                    }
                }
            }
        }

        // Drops an armed first click after 0.25 seconds, so two slow clicks don't count as a
        // double click.
        if (one_click && Time.time - timer_for_double_click > delay)
            one_click = false;
    }
}
