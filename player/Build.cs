// The player's scene-building helpers: objects, blank placeholders for art and UI references, and control wiring.
using System;
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DalriRo.ProgressBar;

static class Build
{
    static readonly Assembly sStubs = typeof(GameObject).Assembly;

    /// <summary>A new GameObject under parent; a root is made inactive so that nothing wakes before its fields are set.</summary>
    public static GameObject Go(string name, Transform parent = null, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        else go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        return c != null ? c : go.AddComponent<T>();
    }

    /// <summary>A prefab asset: never woken, updated or found.</summary>
    public static GameObject Asset(string name, params Type[] components)
    {
        GameObject go = Engine.MakeAsset(new GameObject(name));
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static Sprite Sprite(string name)
    {
        return UnityEngine.Sprite.Create(new Texture2D(1, 1) { name = name }, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
    }

    public static List<Sprite> Sprites(string name, int count)
    {
        List<Sprite> list = new List<Sprite>();
        for (int i = 0; i < count; i++) list.Add(Sprite(name + i));
        return list;
    }

    public static string Named(string field)
    {
        return field.Length > 1 && field[0] == 'm' && char.IsUpper(field[1]) ? field.Substring(1) : field;
    }

    static IEnumerable<FieldInfo> Fields(object o)
    {
        for (Type t = o.GetType(); t != null && t.Assembly != sStubs; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
            }
        }
    }

    /// <summary>Gives every still-empty art or UI reference of c a blank object named after the field, under parent.</summary>
    public static void Fill(Component c, Transform parent)
    {
        foreach (FieldInfo f in Fields(c))
        {
            object value = f.GetValue(c);
            if (value is UnityEngine.Object uo ? uo : value != null) continue;
            object blank = Blank(f.FieldType, Named(f.Name), parent);
            if (blank != null) f.SetValue(c, blank);
        }
    }

    // Game components that hold UI of their own: made with the components they read from their object, and filled in turn.
    static readonly Dictionary<Type, Type[]> sParts = new Dictionary<Type, Type[]>
    {
        { typeof(TickerText), new[] { typeof(TextMeshProUGUI) } },
        { typeof(TeleType2), new[] { typeof(TextMeshProUGUI) } },
        { typeof(StoryDialog), new Type[0] },
        { typeof(StarDisplay), new[] { typeof(ProgressBarPro) } },
        { typeof(Header), new Type[0] },
    };

    static object Blank(Type type, string name, Transform parent)
    {
        if (type == typeof(GameObject)) return Go(name, parent);
        if (sParts.ContainsKey(type))
        {
            GameObject go = Go(name, parent, sParts[type]);
            Component c = go.AddComponent(type);
            foreach (FieldInfo f in Fields(c))
            {
                if (typeof(Component).IsAssignableFrom(f.FieldType) && f.GetValue(c) == null) f.SetValue(c, go.GetComponent(f.FieldType));
            }
            Fill(c, go.transform);
            return c;
        }
        if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && type.Assembly == sStubs)
        {
            GameObject go = Go(name, parent);
            return type == typeof(Transform) || type == typeof(RectTransform) ? go.transform : go.AddComponent(type);
        }
        if (type == typeof(Sprite)) return Sprite(name);
        if (type == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
        if (type == typeof(AudioClip)) return new AudioClip { name = name };
        if (type == typeof(Material)) return new Material { name = name };
        if (type == typeof(Font)) return new Font { name = name };
        if (type == typeof(UnityEngine.Audio.AudioMixer)) return new UnityEngine.Audio.AudioMixer { name = name };
        if (typeof(UnityEventBase).IsAssignableFrom(type)) return Activator.CreateInstance(type);
        if (type == typeof(AnimationCurve)) return AnimationCurve.Linear(0, 0, 1, 1);
        return null;
    }

    /// <summary>Finds the object named name under root (depth first), or null.</summary>
    public static GameObject Find(Transform root, string name)
    {
        if (root.name == name) return root.gameObject;
        foreach (Transform child in root)
        {
            GameObject found = Find(child, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>Every public handler On...() of owner with no parameters gets a Button named after it without On, an object of
    /// that name under root where one exists, else a new one under parent.</summary>
    public static void Buttons(MonoBehaviour owner, Transform root, Transform parent)
    {
        foreach (MethodInfo m in owner.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            if (!m.Name.StartsWith("On") || m.GetParameters().Length != 0 || m.DeclaringType.Assembly == sStubs) continue;
            string name = m.Name.Substring(2);
            GameObject go = Find(root, name) ?? Go(name, parent);
            if (go.GetComponent<Button>() != null || go.GetComponent<Toggle>() != null) continue;
            Button b = Add<Button>(go);
            MethodInfo handler = m;
            b.onClick.AddListener(() => handler.Invoke(owner, null));
        }
    }

    /// <summary>A control named after handler without On on the object of field (made when missing); returns the object.</summary>
    public static GameObject Link(MonoBehaviour owner, string field, string handler, Transform parent)
    {
        FieldInfo f = owner.GetType().GetField(field);
        GameObject go = Go(handler.Substring(2), parent);
        MethodInfo m = owner.GetType().GetMethod(handler);
        Action<object> call = v => m.Invoke(owner, m.GetParameters().Length == 0 ? null : new object[] { v });
        if (f.FieldType == typeof(Toggle)) Toggle(go, v => call(v));
        else if (f.FieldType == typeof(Slider)) Add<Slider>(go).onValueChanged.AddListener(v => call(v));
        else if (f.FieldType == typeof(Dropdown)) Add<Dropdown>(go).onValueChanged.AddListener(v => call(v));
        else Add<Button>(go).onClick.AddListener(() => call(true));
        f.SetValue(owner, f.FieldType == typeof(GameObject) ? go : (object)go.GetComponent(f.FieldType));
        return go;
    }

    public static Toggle Toggle(GameObject go, UnityAction<bool> onChange)
    {
        Toggle t = Add<Toggle>(go);
        t.onValueChanged.AddListener(onChange);
        return t;
    }

    public static TextMeshProUGUI Text(string name, Transform parent, string text = "")
    {
        TextMeshProUGUI t = Go(name, parent).AddComponent<TextMeshProUGUI>();
        t.text = text;
        return t;
    }
}
