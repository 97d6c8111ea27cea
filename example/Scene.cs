// Plays the engine's part for the game's scripts: builds the scene as the inspector would, runs
// the frames and delivers the pointer, as typed commands ask.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scene
{
    /// <summary>
    /// Game time advances by this step in each frame. The wait command turns its seconds into
    /// frames of this size, so wait 1 runs about 60 frames.
    /// </summary>
    public const float Step = 1f / 60;
    /// <summary>
    /// Records the scripts that have already had Start. Frame uses the result of Add to start each
    /// one only once. Clear empties the set so that a rebuilt scene starts again.
    /// </summary>
    private static readonly HashSet<MonoBehaviour> Started = new HashSet<MonoBehaviour>();
    /// <summary>
    /// Set by press and used by release. Before any press it is null, so release sends to no script
    /// and only runs a frame.
    /// </summary>
    private static GameObject held;

    /// <summary>
    /// The parent is set before the local position. The stub's parent setter keeps the world
    /// position, so giving localPosition afterwards makes x and y relative to the parent.
    /// </summary>
    private static GameObject Obj(string name, float x = 0, float y = 0, GameObject parent = null)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        obj.transform.localPosition = new Vector3(x, y, 0);
        return obj;
    }

    private static T Add<T>(string name, float x = 0, float y = 0, GameObject parent = null) where T : Component, new()
    {
        return Obj(name, x, y, parent).AddComponent<T>();
    }

    /// <summary>
    /// Assets only need a name here: the stub's AudioSource prints the clip's name, and Show prints
    /// the sprite's name.
    /// </summary>
    private static AudioClip Clip(string name) => new AudioClip { name = name };

    private static Sprite Image(string name) => new Sprite { name = name };

    /// <summary>
    /// Fills the scripts' fields as the inspector would. Creation order matters, because the stub
    /// lists objects in that order, and Frame starts and updates them in it.
    /// </summary>
    public static void Build()
    {
        var sound = Add<SoundManager>("Sound");
        // Index 0 is left null in both lists that have entries. The tests play effect 1 and expect
        // "tick" or "tick2".
        sound.ZvukP1 = new[] { null, Clip("tick"), Clip("prize"), Clip("bought"), Clip("refused") };
        sound.ZvukP2 = new[] { null, Clip("tick2") };
        // All three share one empty array.
        sound.ZvukP3 = sound.ZvukP4 = sound.ZvukP5 = new AudioClip[0];

        // The tile template's children are made in this order: Image, Name, Colour, Owned. The
        // tests read child 0 of a copy as its image.
        var tile = Obj("Tile", 0, -20);
        var loto = Add<Lototron>("Loto", 0, 3);
        loto.PrefsP = tile;
        loto.PetrentImag = Add<SpriteRenderer>("Image", 0, 0, tile);
        loto.PrefNames = Add<TextMesh>("Name", 0, -0.6f, tile);
        loto.PrefColorIm = Add<SpriteRenderer>("Colour", 0, 0, tile);
        loto.PoiblSp = Add<SpriteRenderer>("Owned", 0.4f, 0.4f, tile);
        // Names, PriztIm, ColorsPrizes and PrisesVeroyatn run in parallel, one entry for each
        // prize id from 0 to 4.
        loto.Names = new[] { "nothing", "coin", "gem", "star", "crown" };
        loto.PriztIm = loto.Names.Select(Image).ToArray();
        loto.ColorsPrizes = new[] { new Color(0.5f, 0.5f, 0.5f, 1), new Color(1, 0.8f, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1), new Color(1, 0, 0, 1) };
        loto.PrisesVeroyatn = new float[] { 0, 20, 10, 5, 2 };
        loto.Interval = new Vector3(1.5f, 0, 0);
        loto.KolVisible = 7;
        loto.IndGame = "1";
        loto.Posibly = Image("owned");

        var shop = Add<MagazEtap>("Shop", 0, -2);
        shop.Etap = 1;
        shop.FathLoto = loto;
        shop.InMy = Add<SpriteRenderer>("ShopOwned", 0.5f, 0.5f, shop.gameObject);
        shop.ButLeft = Add<Click>("ButLeft", -2, 0, shop.gameObject);
        shop.ButRight = Add<Click>("ButRight", 2, 0, shop.gameObject);
        shop.ButCup = Add<Click>("ButCup", 0, -1, shop.gameObject);
        shop.ColorSp = Add<SpriteRenderer>("ShopColour", 0, 0, shop.gameObject);
        shop.MaintSp = Add<SpriteRenderer>("ShopImage", 0, 0, shop.gameObject);
        shop.TextBalance = Add<TextMesh>("Balance", 0, 1, shop.gameObject);
        shop.TextPrice = Add<TextMesh>("Price", 0, -0.5f, shop.gameObject);
        shop.NameTxt = Add<TextMesh>("ShopName", 0, 0.5f, shop.gameObject);

        var ads = Add<Reklama>("Ads");
        ads.IDAppsAds = "game";
        ads.ReklamBaner = Add<SpriteRenderer>("Banner", 0, -20).gameObject;
        ads.ReklamBaner.GetComponent<SpriteRenderer>().sprite = Image("banner");
        ads.TimeSek = 10;

        // The camera is at the origin, so the stub's ScreenToWorldPoint maps screen (400, 300) to
        // world (0, 0).
        var camera = Add<Camera>("Camera", 0, 0);
        // The bar is made before the list, so that its Update comes first in each frame.
        var polosa = Add<PolosaKrut>("ScrollBar", 8, -2);
        var menu = Add<RolMeny>("Menu", 6, 0);
        menu.Camera1 = camera;
        // Makes Button0, Button1 and Button2 under the menu, one unit apart downward.
        menu.Buttons = new[] { 0, 1, 2 }.Select(i => Add<Click>("Button" + i, 0, -i, menu.gameObject)).ToArray();
        menu.FonButton = Add<Click>("Background", 6, 0);
        menu.PosMin = new Vector2(6, 0);
        menu.PosMax = new Vector2(6, 5);
        menu.Polosa = polosa;
        menu.Polosa.Camera1 = camera;
        // Together with the bar's y of -2, the bar spans world y -2 to 2.
        menu.Polosa.Dlina = 4;
        menu.Polosa.Ruchka = Obj("ScrollHandle", 0, 0, menu.Polosa.gameObject).transform;
        // The grid's template has a single child, Part. Copyter names each copy's part with its
        // index, which gives Part0, Part1 and Part2.
        var knopka = Obj("Knopka", 0, -20);
        Add<Click>("Part", 0, 0, knopka);
        menu.CopyterButtons = Add<Copyter>("Grid", 0, -3, menu.gameObject);
        menu.CopyterButtons.Template = knopka;
        menu.CopyterButtons.IntColich = new Vector2(1, 3);

        var spawner = Add<Spawner>("Spawner", -6, 0);
        spawner.Prefab = Add<EffectCh>("Effect", 0, -20).gameObject;
        spawner.KolInSec = 2;
        spawner.Radiuse = 1;

        // Clicking it is expected to print this address through the stub's OpenURL.
        Add<Loncs1>("Link", -6, -3).LinckX = "https://example.org/";
    }

    /// <summary>
    /// Every live object is destroyed, and with no delay each one is dead at once. Components go
    /// with their objects. The reset of Started and held lets Build and Frame be run again.
    /// </summary>
    public static void Clear()
    {
        foreach (GameObject obj in Object.FindObjectsOfType<GameObject>())
        {
            Object.Destroy(obj);
        }
        Started.Clear();
        held = null;
    }

    private static void Send(MonoBehaviour script, string message)
    {
        // The method is found by name, public or not. When a script has no such method, the ?.
        // skips it. Invoke is given no arguments, so the named methods must take none.
        script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
    }

    /// <summary>Start for the scripts not yet started, then Update for each, as one frame.</summary>
    public static void Frame()
    {
        // In the stub, setting deltaTime also advances Time.time. The clock therefore moves before
        // any script runs, and objects whose Destroy delay has run out drop out of the list
        // gathered next.
        Time.deltaTime = Step;
        // The list is gathered once. Scripts made during this frame's Start or Update calls get
        // neither call until the next frame.
        MonoBehaviour[] scripts = Object.FindObjectsOfType<MonoBehaviour>();
        // Started.Add is true only the first time, so this Where both selects and records. All
        // Starts finish before any Update.
        foreach (MonoBehaviour script in scripts.Where(Started.Add))
        {
            Send(script, "Start");
        }
        foreach (MonoBehaviour script in scripts)
        {
            Send(script, "Update");
        }
    }

    /// <summary>
    /// Takes the first match in creation order. Copies are named with "(Clone)" and grid parts with
    /// their index, so the name must be given exactly.
    /// </summary>
    private static GameObject Find(string name) =>
        Object.FindObjectsOfType<GameObject>().FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);

    private static MonoBehaviour Script(string type) =>
        Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(s => s.GetType().Name == type) ?? throw new ArgumentException("no script " + type);

    /// <summary>
    /// Only the scripts on that very object receive the message, not those on its children. The
    /// frame that follows lets Update see the changed state.
    /// </summary>
    private static void Pointer(GameObject obj, string message)
    {
        foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.gameObject == obj))
        {
            Send(script, message);
        }
        Frame();
    }

    private static string Show(GameObject obj)
    {
        var image = obj.GetComponent<SpriteRenderer>();
        var text = obj.GetComponent<TextMesh>();
        // Gives the world position, then the sprite name and colour when the object has a
        // SpriteRenderer, then the quoted text when it has a TextMesh.
        return obj.name + " " + obj.transform.position + (image == null ? "" : " " + image.sprite?.name + " " + image.color)
            + (text == null ? "" : " \"" + text.text + "\"");
    }

    /// <summary>Carries out one typed command and returns its answer.</summary>
    public static string Do(string line)
    {
        // Repeated spaces are dropped, so w[0] is the command. A missing argument throws
        // IndexOutOfRangeException, which the catch turns into an answer.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case "click":
                    // Down and up each run a frame, so a script's Update sees the press during
                    // exactly one frame.
                    Pointer(Find(w[1]), "OnMouseDown");
                    Pointer(Find(w[1]), "OnMouseUp");
                    return "clicked " + w[1];
                case "press":
                    held = Find(w[1]);
                    Pointer(held, "OnMouseDown");
                    return "pressed " + w[1];
                case "move":
                    // The position is in screen pixels, with 100 to a world unit. "move 400 400"
                    // places the pointer at world y 1.
                    Input.mousePosition = new Vector3(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture), 0);
                    Frame();
                    return "pointer at " + Input.mousePosition;
                case "release":
                    Pointer(held, "OnMouseUp");
                    return "released";
                case "wait":
                    // Runs frames while the elapsed time is below the given seconds. "wait 0" or a
                    // negative value runs none, and "wait 0.5" runs about 30.
                    for (float t = 0; t < float.Parse(w[1], CultureInfo.InvariantCulture); t += Step)
                    {
                        Frame();
                    }
                    return "waited " + w[1];
                case "call":
                    MonoBehaviour script = Script(w[1]);
                    // Default lookup finds public methods only. An overloaded name throws
                    // AmbiguousMatchException.
                    MethodInfo method = script.GetType().GetMethod(w[2]) ?? throw new ArgumentException("no method " + w[2]);
                    // Each parameter is converted, in order, from the words after the method name.
                    // For "call Lototron StartLoto 1 3", that is "1" and "3".
                    object[] args = method.GetParameters().Select((p, i) => Convert.ChangeType(w[3 + i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                    // A void method returns null and answers "done". A bool answers "True" or
                    // "False".
                    return Convert.ToString(method.Invoke(script, args) ?? "done", CultureInfo.InvariantCulture);
                case "get":
                    MonoBehaviour owner = Script(w[1]);
                    // Only public fields are found.
                    FieldInfo field = owner.GetType().GetField(w[2]) ?? throw new ArgumentException("no field " + w[2]);
                    return Convert.ToString(field.GetValue(owner), CultureInfo.InvariantCulture);
                case "show":
                    // One line for each live object, in creation order.
                    return string.Join("\n", Object.FindObjectsOfType<GameObject>().Select(Show));
            }
            return "unknown command: " + line;
        }
        catch (Exception e)
        {
            // GetBaseException unwraps the TargetInvocationException from reflected calls, so the
            // script's own message is shown.
            return "can't do '" + line + "': " + e.GetBaseException().Message;
        }
    }
}
