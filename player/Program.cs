// The start: plays the engine player's part. Builds scene 0, runs the frames and takes typed commands on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static int Main()
    {
        // Invariant culture makes the parses in Run and the printed numbers use '.' as the decimal
        // mark, whatever the machine's settings.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Console.OutputEncoding = Encoding.UTF8;
        Scenes.Register();
        // Scenes must be registered before scene 0 is loaded.
        SceneManager.LoadScene(0);
        string line;
        // The loop reads commands until input ends, a quit is requested, or Run returns false.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Anything after '#' is a comment. A null separator splits on any whitespace, so blank
            // lines and comment-only lines are skipped.
            int hash = line.IndexOf('#');
            if (hash >= 0) line = line.Substring(0, hash);
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            // The command is echoed in its normalised form before it runs.
            Console.WriteLine("> " + string.Join(" ", words));
            try
            {
                if (!Run(words)) break;
            }
            catch (Exception e)
            {
                // A failing command reports its error and input continues with the next line.
                Console.WriteLine("Error: " + e.Message);
            }
        }
        Engine.Shutdown();
        Console.WriteLine("Quit");
        return 0;
    }

    /// <summary>
    /// Each frame steps the engine and then ends the input frame. The loop stops early once a quit
    /// is requested.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n && !Engine.QuitRequested; i++)
        {
            Engine.Frame();
            Input.EndFrame();
        }
    }

    /// <summary>
    /// Returns false only for quit. Commands that act on a control break out of the switch and are
    /// followed by one frame, so the change takes effect before the next command. The others return
    /// after running their own frames.
    /// </summary>
    static bool Run(string[] w)
    {
        string arg = w.Length > 1 ? w[1] : null;
        switch (w[0])
        {
            case "frames": Frames(arg == null ? 1 : int.Parse(arg)); return true;
            // The seconds are turned into a rounded number of frames. With a step of 1/60 s, "wait
            // 0.5" runs 30 frames.
            case "wait": Frames((int)Math.Round(float.Parse(arg, CultureInfo.InvariantCulture) / Engine.FrameStep)); return true;
            case "show": Show(); return true;
            case "quit": return false;
            // An optional index picks among same-named controls. "click Player 2" clicks the
            // second usable object named Player.
            case "click": Click(Control(arg, w.Length > 2 ? int.Parse(w[2]) : 1)); break;
            case "hover": Pointer<IPointerEnterHandler>(Control(arg, 1), h => h.OnPointerEnter(new PointerEventData())); break;
            case "leave": Pointer<IPointerExitHandler>(Control(arg, 1), h => h.OnPointerExit(new PointerEventData())); break;
            case "press": Pointer<IPointerDownHandler>(Control(arg, 1), h => h.OnPointerDown(new PointerEventData())); break;
            case "set": Set(Control(arg, 1), string.Join(" ", w, 2, w.Length - 2)); break;
            case "key":
                // The key name is case-insensitive. The key is held for one frame, then released
                // with no frame after.
                KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), arg, true);
                Input.SetKey(key, true);
                Frames(1);
                Input.SetKey(key, false);
                return true;
            case "tap": Tap(int.Parse(w[1]), int.Parse(w[2]), w.Length > 3 && w[3] == "right"); return true;
            case "focus": Engine.Focus(arg == "on"); break;
            default: Console.WriteLine("Error: unknown command " + w[0]); return true;
        }
        Frames(1);
        return true;
    }

    // ---- controls ----

    /// <summary>The n-th active object named name that can be used: interactable, under interactable canvas groups.</summary>
    static GameObject Control(string name, int n)
    {
        // n counts down over the matches in the order that FindObjectsOfType returns them. An n of
        // 0 or less never reaches zero, so the lookup throws.
        foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
        {
            if (go.name != name || !Usable(go)) continue;
            if (--n == 0) return go;
        }
        throw new ArgumentException("no control " + name);
    }

    static bool Usable(GameObject go)
    {
        Selectable s = go.GetComponent<Selectable>();
        // A Selectable that is disabled or not interactable blocks use. So does any CanvasGroup
        // that is not interactable, on the object or on any ancestor up to the root.
        if (s != null && (!s.interactable || !s.enabled)) return false;
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            CanvasGroup g = t.GetComponent<CanvasGroup>();
            if (g != null && !g.interactable) return false;
        }
        return true;
    }

    static void Click(GameObject go)
    {
        Button b = go.GetComponent<Button>();
        Toggle t = go.GetComponent<Toggle>();
        // A Button's onClick is invoked directly. A Toggle is flipped, and setting isOn raises its
        // value-changed event. Anything else gets pointer-click handlers.
        if (b != null) b.onClick.Invoke();
        else if (t != null) t.isOn = !t.isOn;
        else Pointer<IPointerClickHandler>(go, h => h.OnPointerClick(new PointerEventData()));
    }

    static void Pointer<T>(GameObject go, Action<T> call)
    {
        foreach (T handler in go.GetComponents<T>()) call(handler);
    }

    static void Set(GameObject go, string value)
    {
        Slider slider = go.GetComponent<Slider>();
        Dropdown dropdown = go.GetComponent<Dropdown>();
        Toggle toggle = go.GetComponent<Toggle>();
        // The value is parsed for the first control type found: slider, then dropdown, then
        // toggle. Otherwise it is written as text, which needs a TMP_Text component on the object.
        if (slider != null) slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (dropdown != null) dropdown.value = int.Parse(value);
        else if (toggle != null) toggle.isOn = bool.Parse(value);
        else go.GetComponent<TMP_Text>().text = value;
    }

    static void Tap(int col, int row, bool right)
    {
        // Adding half the screen size to the tile's world position treats the world origin as the
        // screen centre.
        Tile tile = TileManager.Instance.mTileGrid[col, row];
        Input.mousePosition = tile.transform.position + new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0);
        // The frames run in order: one to register the move, one with the button down, and one
        // after release.
        Frames(1);
        KeyCode button = right ? KeyCode.Mouse1 : KeyCode.Mouse0;
        Input.SetKey(button, true);
        Frames(1);
        Input.SetKey(button, false);
        Frames(1);
    }

    // ---- show ----

    static void Show()
    {
        // The menu stack is read by reflection from MenuManager's private static field. Its last
        // element is the top menu, so the names are printed top first.
        List<MenuManager.Menu> stack = (List<MenuManager.Menu>)typeof(MenuManager).GetField("mMenuStack", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        List<string> names = new List<string>();
        for (int i = stack.Count - 1; i >= 0; i--) names.Add(stack[i].name);
        Console.WriteLine("Menus: " + string.Join(", ", names));
        if (stack.Count > 0)
        {
            foreach (TMP_Text t in stack[stack.Count - 1].menu.GetComponentsInChildren<TMP_Text>())
            {
                // Text is cut at maxVisibleCharacters, so only the part revealed so far is
                // printed. Newlines print as " / ".
                string text = t.text.Length > t.maxVisibleCharacters ? t.text.Substring(0, t.maxVisibleCharacters) : t.text;
                if (t.enabled && text.Length > 0) Console.WriteLine("  " + t.name + ": " + text.Replace("\n", " / "));
            }
        }
        TileManager tm = TileManager.Instance;
        // The board is printed only while the board root is active in the hierarchy.
        if (tm == null || tm.mTileGrid == null || !Scenes.sBoard.gameObject.activeInHierarchy) return;
        Console.WriteLine("Board:");
        // Grid dimension 0 is the column and dimension 1 is the row, so each printed line is one
        // row.
        for (int row = 0; row < tm.mTileGrid.GetLength(1); row++)
        {
            StringBuilder sb = new StringBuilder(" ");
            for (int col = 0; col < tm.mTileGrid.GetLength(0); col++)
            {
                Tile tile = tm.mTileGrid[col, row];
                string cell = ".";
                if (tile != null)
                {
                    Symbol s = tile.MySymbol;
                    // "." means no tile and "-" means a tile without a symbol. Otherwise the
                    // symbol id is printed, followed by g, r, w and p for gold, rock, web and
                    // pixie dust. Symbol 3 on gold prints as "   3g".
                    cell = s != null ? ((int)s.mSymbolId).ToString() : "-";
                    if (tile.IsGold()) cell += "g";
                    if (tile.IsRock()) cell += "r";
                    if (s != null && s.IsWeb()) cell += "w";
                    if (s != null && s.IsPixieDust()) cell += "p";
                }
                sb.Append(cell.PadLeft(5));
            }
            Console.WriteLine(sb.ToString());
        }
    }
}
