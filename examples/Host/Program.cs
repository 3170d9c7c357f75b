// The host example: does the engine's part for the game's scripts. It registers the scenes, loads the
// one asked for, runs the frames and takes a player's input from standard input, one command a line.
// Usage: dotnet run --project examples/Host -- SCENE [DIFFICULTY]
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;

/// <summary>
/// Parses the scene number (0 when omitted) and an optional difficulty, builds the scene, runs one
/// frame, then feeds each standard-input line to Commands.Run until input ends, a quit is requested
/// or the quit command arrives.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        int scene = args.Length > 0 ? int.Parse(args[0]) : 0;
        // Must come before Load, because Garage reads Scenes.Difficulty while it builds the scene.
        // For example, "-- 1 3" builds the garage with difficulty 3. A non-numeric argument throws
        // FormatException here, outside the try below, so the program stops before any scene
        // exists.
        if (args.Length > 1) Scenes.Difficulty = int.Parse(args[1]);
        // The scene builders have to be registered before the first Load asks for one by number.
        Scenes.Register();
        EngineLoop.Load(scene);
        // One frame runs before any input is read, so the first command already sees the scene
        // after its first frame.
        EngineLoop.Frame();
        string line;
        // The quit flag is tested before ReadLine, and && short-circuits, so no further line is
        // consumed once a quit has been requested. ReadLine returns null at the end of input, and
        // that ends the loop.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // A missing word raises IndexOutOfRangeException and a malformed number raises
            // FormatException. An unknown key name, object or method raises ArgumentException.
            // These are printed and the loop continues; any other exception propagates out of
            // Main.
            try
            {
                // Run returns false only for the quit command.
                if (!Commands.Run(line, Console.Out)) break;
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("error: " + e.Message);
            }
        }
        return 0;
    }
}

/// <summary>The player's commands; every command but wait runs one frame.</summary>
public static class Commands
{
    /// <summary>Runs one command line; false on quit.</summary>
    public static bool Run(string line, TextWriter output)
    {
        // The line is split into at most four words, and the fourth word keeps the rest of the
        // line, spaces included. For example, "call Panel SetText hello world" gives call, Panel,
        // SetText and "hello world", so a call argument may contain spaces.
        string[] words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines starting with # are skipped without running a frame.
        if (words.Length == 0 || words[0].StartsWith("#")) return true;
        // Optional words come back as null, while required words read words[i] directly and throw
        // when missing.
        string arg(int i) => words.Length > i ? words[i] : null;
        switch (words[0])
        {
            case "quit":
                return false;
            // Returns before the shared frame at the end, so wait advances time only through
            // EngineLoop.Run with the given number of seconds.
            case "wait":
                EngineLoop.Run(float.Parse(words[1]));
                return true;
            case "load":
                EngineLoop.Load(int.Parse(words[1]));
                break;
            case "pref":
                PlayerPrefs.SetInt(words[1], int.Parse(words[2]));
                break;
            case "point":
                // Moves the mouse to the screen projection of the object's collider center, or of
                // its position when it has no BoxCollider.
                Input.mousePosition = Camera.main.WorldToScreenPoint(Center(Find(words[1])));
                break;
            case "mouse":
                Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                break;
            case "down":
            case "up":
                // The button index defaults to 0, so "down" presses button 0 and "up 1" releases
                // button 1.
                Input.SetMouseButton(int.Parse(arg(1) ?? "0"), words[0] == "down");
                break;
            case "key":
                // A tap: the key is down for exactly one frame, then the release is set and the
                // method returns without another frame. The release therefore takes effect on the
                // frame of the next command.
                Input.SetKey(Key(words[1]), true);
                EngineLoop.Frame();
                Input.SetKey(Key(words[1]), false);
                return true;
            case "hold":
            case "release":
                // Unlike key, the state stays set across frames until the opposite command is
                // given.
                Input.SetKey(Key(words[1]), words[0] == "hold");
                break;
            case "axis":
                // Every word between the command and the last one forms the axis name, and the
                // last word is the value. "axis Mouse X 0.5" sets "Mouse X" to 0.5. Because the
                // fourth word holds the rest of the line, a name can have at most two words.
                Input.SetAxis(string.Join(" ", words[1..^1]), float.Parse(words[^1]));
                break;
            case "call":
                Call(Find(words[1]), words[2], arg(3));
                break;
            case "screenshot":
                // Reflection invokes the static non-public DoIt method of
                // EditorTransparencyCapture with no arguments.
                typeof(EditorTransparencyCapture).GetMethod("DoIt", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
                break;
            case "show":
                // Runs the frame first, then prints, and returns so that no second frame follows.
                EngineLoop.Frame();
                Show(output);
                return true;
            default:
                output.WriteLine("unknown command: " + words[0]);
                return true;
        }
        // Every command that breaks out of the switch (load, pref, point, mouse, down, up, hold,
        // release, axis, call, screenshot) ends with exactly one frame.
        EngineLoop.Frame();
        return true;
    }

    /// <summary>
    /// The parse ignores case, so "space" and "Space" give the same KeyCode. An unknown name throws
    /// ArgumentException, which Main reports.
    /// </summary>
    static KeyCode Key(string name) => (KeyCode)Enum.Parse(typeof(KeyCode), name, true);

    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

    static Vector3 Center(GameObject go)
    {
        BoxCollider box = go.GetComponent<BoxCollider>();
        // With a BoxCollider, its local center is transformed into world space. Scenes.Box leaves
        // the center at zero, so boxes built there resolve to their own position.
        return box ? go.transform.TransformPoint(box.center) : go.transform.position;
    }

    /// <summary>What a UI event does: a public method of a component on that object, or its UnityEvent.</summary>
    static void Call(GameObject go, string method, string argument)
    {
        // Components are tried in the order GetComponents returns them, and the first match is
        // invoked. First a public method is sought with that name, taking no parameter when the
        // argument is absent and one otherwise. Failing that, a public field of that name is read,
        // and its value is searched for Invoke() or Invoke(string). If overloads share the same
        // parameter count, whichever reflection lists first is used.
        foreach (Component c in go.GetComponents<Component>())
        {
            MethodInfo m = c.GetType().GetMethods().FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (argument == null ? 0 : 1));
            object target = c;
            if (m == null)
            {
                // Stays null when there is no such public field or when the field holds null, and
                // then the next component is tried.
                target = c.GetType().GetField(method)?.GetValue(c);
                m = target?.GetType().GetMethod("Invoke", argument == null ? Type.EmptyTypes : new[] { typeof(string) });
            }
            if (m == null) continue;
            // The text is converted to the first parameter's type. For a field's Invoke(string),
            // that type is string, so the text passes through unchanged.
            object[] args = argument == null ? null : new[] { Convert(argument, m.GetParameters()[0].ParameterType) };
            m.Invoke(target, args);
            return;
        }
        // No component matched, and Main reports this ArgumentException.
        throw new ArgumentException(go.name + " has no method " + method);
    }

    static object Convert(string value, Type type) =>
        type.IsEnum ? Enum.Parse(type, value, true) : System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);

    /// <summary>What the screen would show.</summary>
    public static void Show(TextWriter output)
    {
        output.WriteLine($"scene {EngineLoop.ActiveScene} | time scale {Time.timeScale} | money {PlayerPrefs.GetInt("money")} | cursor {(Cursor.current ? Cursor.current.name : "none")} | field of view {Camera.main.fieldOfView:F0}");
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
        {
            // Newlines become " | " so that each Text stays on a single output line.
            output.WriteLine($"  {text.name}: {text.text.Replace("\n", " | ")}");
        }
        // ItemPlace is a subtype of Item, so places are excluded here and listed below. Objects
        // carrying a Colorizator are excluded as well.
        foreach (Item item in UnityEngine.Object.FindObjectsOfType<Item>().Where(i => !(i is ItemPlace) && !i.GetComponent<Colorizator>()))
        {
            string kind = item is Instrument ? "tool" : item is itemSpecial ? "hood" : "part";
            // The hood reports open or closed. Any other item reports connected or loose, plus "
            // damaged" when corrupted. Example: "part Battery @ BatteryPlace: connected damaged".
            string state = item is itemSpecial hood ? (hood.isOpen ? "open" : "closed") : (item.isConnected ? "connected" : "loose") + (item.isCorrupted ? " damaged" : "");
            output.WriteLine($"  {kind} {item.name} @ {(item.myLastPlace ? item.myLastPlace.name : "-")}: {state}");
            string auras = Auras(item);
            // Auras returns an empty string when no live aura remains, and then no line is
            // written.
            if (auras != "") output.WriteLine($"    auras {auras}");
        }
        foreach (ItemPlace place in UnityEngine.Object.FindObjectsOfType<ItemPlace>())
        {
            string auras = Auras(place);
            if (auras != "") output.WriteLine($"  place {place.name}: auras {auras}");
        }
        if (ItemPlacesController.Instance) output.WriteLine($"  pointer arrows {ItemPlacesController.Instance.pointers.Count}");
        foreach (Camera camera in UnityEngine.Object.FindObjectsOfType<Camera>())
        {
            PostProcessingBehaviour post = camera.GetComponent<PostProcessingBehaviour>();
            // The effect values are shown only when the camera has both a PostProcessingBehaviour
            // and a profile.
            string effects = post && post.profile
                ? $" | chromatic aberration {post.profile.chromaticAberration.settings.intensity:F2} | motion blur {(post.profile.motionBlur.enabled ? "on" : "off")}"
                : "";
            output.WriteLine($"  camera {camera.name} @ {camera.transform.position}{effects}");
        }
        foreach (Image image in UnityEngine.Object.FindObjectsOfType<Image>())
        {
            string sprite = image.sprite ? " | sprite " + image.sprite.name : "";
            Vector2 offset = image.material.mainTextureOffset;
            // The texture offset is appended only when it is nonzero.
            output.WriteLine($"  image {image.name}: fill {image.fillAmount:F2} | color {image.color}{sprite}{(offset != Vector2.zero ? " | offset " + offset : "")}");
        }
        foreach (InputField field in UnityEngine.Object.FindObjectsOfType<InputField>())
        {
            output.WriteLine($"  input {field.name}: {field.text}");
        }
    }

    /// <summary>The item's live auras by type.</summary>
    static string Auras(Item item) =>
        string.Join(", ", item.myColorizators.Where(c => c && c.auraType != Colorizator.AuraType.thisAuraIsDying).Select(c => c.auraType));
}
