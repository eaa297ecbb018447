/*
 * Manages UI menus as a stack of registered canvases and switches between them behind a
 * full-screen fade. Menus join a static registry through Register, which hides their canvas;
 * PushMenu and PopMenu show or hide canvases and call Activate or Deactivate so only the top menu
 * is interactive and receives raycasts. FadeToMenu fades mFaderGroup to black, replaces the top
 * menu, runs an optional callback and fades back, ignoring further requests until the fade clears.
 * Awake also loads scenes 1 to 21 additively alongside this one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// Registry entry binding a menu name to its canvas, canvas group and MenuBase behaviour.
    /// </summary>
    [System.Serializable]
    public class Menu
    {
        public string name;
        public Canvas canvas;
        public CanvasGroup canvasGroup;
        public MenuBase menu;
    }

    /// <summary>
    /// Static, so both lists persist beyond any one MenuManager instance; mMenus holds every
    /// registered menu and mMenuStack the shown ones, with the top last.
    /// </summary>
    private static List<Menu> mMenus = new List<Menu>();
    private static List<Menu> mMenuStack = new List<Menu>();

    private static bool mFadingToMenu = false;
    public static MenuManager Instance;

    public string mFirstMenu;
    public float mFadeSpeed;
	public CanvasGroup mFaderGroup;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        SceneManager.LoadScene(1, LoadSceneMode.Additive);
        SceneManager.LoadScene(2, LoadSceneMode.Additive);
        SceneManager.LoadScene(3, LoadSceneMode.Additive);
        SceneManager.LoadScene(4, LoadSceneMode.Additive);
        SceneManager.LoadScene(5, LoadSceneMode.Additive);
        SceneManager.LoadScene(6, LoadSceneMode.Additive);
        SceneManager.LoadScene(7, LoadSceneMode.Additive);
        SceneManager.LoadScene(8, LoadSceneMode.Additive);
        SceneManager.LoadScene(9, LoadSceneMode.Additive);
        SceneManager.LoadScene(10, LoadSceneMode.Additive);
        SceneManager.LoadScene(11, LoadSceneMode.Additive);
        SceneManager.LoadScene(12, LoadSceneMode.Additive);
        SceneManager.LoadScene(13, LoadSceneMode.Additive);
        SceneManager.LoadScene(14, LoadSceneMode.Additive);
        SceneManager.LoadScene(15, LoadSceneMode.Additive);
        SceneManager.LoadScene(16, LoadSceneMode.Additive);
        SceneManager.LoadScene(17, LoadSceneMode.Additive);
        SceneManager.LoadScene(18, LoadSceneMode.Additive);
        SceneManager.LoadScene(19, LoadSceneMode.Additive);
        SceneManager.LoadScene(20, LoadSceneMode.Additive);
        SceneManager.LoadScene(21, LoadSceneMode.Additive);

    }

    void Start()
    {
        // Clears the fade guard and shows mFirstMenu; if that name is not registered yet, PushMenu
        // finds nothing and returns null.
        MenuManager.mFadingToMenu = false;
        PushMenu(mFirstMenu);
    }

    public static void Register(string name, Canvas canvas, CanvasGroup canvasGroup, MenuBase menu)
    {
        Menu m = new Menu();
        m.name = name;
        m.canvas = canvas;
        m.canvasGroup = canvasGroup;
        m.menu = menu;
        m.canvas.gameObject.SetActive(false);
        mMenus.Add(m);
    }

    public static void UnRegister(string menu)
    {
        // Pops first so a shown menu is hidden and the one beneath reactivated before the entry
        // leaves the registry.
        PopMenu(menu);
        Menu m = FindMenu(menu);
        mMenus.Remove(m);
    }

    public static void FadeToMenu(string menuName, System.Action callback = null)
    {
        // Requests made while a transition runs are dropped, not queued.
        if (mFadingToMenu) return;
        Instance.StartFadeToMenu(menuName, callback);
    }

    public void StartFadeToMenu(string menuName, System.Action callback)
    {
        StartCoroutine(CoTransitionToMenu(menuName, callback));
    }

    IEnumerator CoTransitionToMenu(string menuName, System.Action callback)
    {
        mFadingToMenu = true;
        yield return StartCoroutine(CoFadeToBlack());
        // The swap and the callback both happen while the screen is fully black, so any setup they
        // do is hidden.
        PopMenu();
        PushMenu(menuName);
        if(callback != null)
            callback();
        yield return StartCoroutine(CoFadeToClear());
    }

    public void FadeToBlack()
    {
        StartCoroutine(CoFadeToBlack());
    }

    public void FadeToClear()
    {
        StartCoroutine(CoFadeToClear());
    }

    IEnumerator CoFadeToClear()
    {
        // Alpha steps by deltaTime × mFadeSpeed each frame and is clamped; e.g. mFadeSpeed 2 takes
        // about half a second. Only this fade clears mFadingToMenu.
        while (mFaderGroup.alpha > 0.0f)
        {
            mFaderGroup.alpha -= (Time.deltaTime * mFadeSpeed);
            if (mFaderGroup.alpha < 0.0f) mFaderGroup.alpha = 0.0f;
            yield return null;
        }

        mFadingToMenu = false;
    }

    IEnumerator CoFadeToBlack()
    {
        while (mFaderGroup.alpha < 1.0f)
        {
            mFaderGroup.alpha += (Time.deltaTime * mFadeSpeed);
            if (mFaderGroup.alpha > 1.0f) mFaderGroup.alpha = 1.0f;
            yield return null;
        }
    }

    public static MenuBase PushMenu(string menu)
    {
        // The current top is deactivated before lookup; a found menu is shown, activated and
        // appended as the new top.
        DeactivateMenu(Top());

        Menu m = FindMenu(menu);
        if (m == null) return null;

        m.canvas.gameObject.SetActive(true);
        ActivateMenu(m);

        mMenuStack.Add(m);

        return m.menu;
    }

    public static void PopMenu()
    {
        PopMenu(Top());
    }

    public static Menu Top()
    {
        // Returns null on an empty stack.
        if (mMenuStack.Count <= 0) return null;

        return mMenuStack[mMenuStack.Count - 1];
    }

    public static void PopMenu(string menu)
    {
        Menu m = FindMenu(menu);
        if (m == null) return;
        PopMenu(m);

    }

    /// <summary>
    /// Hides the menu's canvas even if it is not on the stack, then reactivates whatever is now on
    /// top.
    /// </summary>
    public static void PopMenu(Menu menu)
    {
        DeactivateMenu(menu);
        menu.canvas.gameObject.SetActive(false);
        mMenuStack.Remove(menu);

        Menu top = Top();
        if (top != null) ActivateMenu(top);

    }

    public static Menu FindMenu(string name)
    {
        foreach (Menu m in mMenus)
        {
            if (m.name == name) return m;
        }
        return null;
    }

    /// <summary>
    /// Both helpers ignore null and toggle interactable and blocksRaycasts together with the
    /// MenuBase call.
    /// </summary>
    static void DeactivateMenu(Menu menu)
    {
        if (menu == null) return;
        menu.menu.Deactivate();
        menu.canvasGroup.interactable = false;
        menu.canvasGroup.blocksRaycasts = false;
    }

    static void ActivateMenu(Menu menu)
    {
        if (menu == null) return;
        menu.menu.Activate();
        menu.canvasGroup.interactable = true;
        menu.canvasGroup.blocksRaycasts = true;
    }

}
