// The start: it does the engine's part for the scripts of src/. It builds the scene that they expect in code,
// runs frames, and turns each line typed on standard input into a host event (the commands are in README).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using Object = UnityEngine.Object;

/// <summary>
/// BuildScene runs once before input is read. After that, each command runs under Engine.Try, so a
/// bad line is logged as [error] and the loop keeps reading.
/// </summary>
static class Program
{
    /// <summary>
    /// Maps a name to an asset. Prefab and Asset fill it. Call falls back to it when an argument
    /// names no scene object, which is the case for every prefab, since prefabs never enter
    /// Engine.objects.
    /// </summary>
    static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

    static void Main(string[] args)
    {
        CameraDevice.continuousAutofocus = !args.Contains("--no-autofocus");
        BuildScene();
        // Runs one frame before any input. Start reaches the built scripts here, because Awake and
        // OnEnable already ran when their components were added.
        Engine.Frame();
        string line;
        // Stops at end of input, or after a script calls Application.Quit, which sets Engine.quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so extra spaces between words are ignored. A blank line
            // gives zero words and is skipped.
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (word.Length > 0)
            {
                // A missing word, a bad number or an unknown name throws inside Run. Try prints it
                // with the whole line and goes on.
                Engine.Try(line, () => Run(word));
            }
        }
        // PlayerPrefs are written only here, so keys reach the next run only when the loop ends
        // normally.
        PlayerPrefs.Save();
    }

    static void Run(string[] word)
    {
        switch (word[0])
        {
            case "found":
            case "lost":
                // Inactive objects are searched too, so a target under a hidden object still
                // matches. First throws when no trackable has that name, e.g. "found poster3".
                TrackableBehaviour target = Object.FindObjectsOfType<TrackableBehaviour>(true).First(t => t.TrackableName == word[1]);
                // The report goes in the frame's event slot, after Update and before LateUpdate,
                // as a tracker callback would.
                Engine.Frame(() => target.Report(word[0] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NOT_FOUND));
                break;
            case "tap":
                // The tap is set before the frame and cleared at its end, so scripts see it for
                // exactly one frame.
                Engine.Tap(float.Parse(word[1]), float.Parse(word[2]));
                Engine.Frame();
                break;
            case "key":
                // The name must match a KeyCode member exactly; the stub enum declares only
                // Escape.
                Engine.KeyUp(Enum.Parse<KeyCode>(word[1]));
                Engine.Frame();
                break;
            case "answer":
                // The words after "answer" are rejoined with single spaces, so a button label
                // containing spaces still matches: "answer Not  now" gives "Not now".
                Engine.Frame(() => EtceteraAndroidManager.Answer(string.Join(" ", word.Skip(1))));
                break;
            case "call":
                // The fourth word is optional. Without it a parameterless method is called; with
                // it, a one-parameter method is called.
                Engine.Frame(() => Call(word[1], word[2], word.Length > 3 ? word[3] : null));
                break;
            case "frames":
                // Counts down from the given number, but stops early once a script quits.
                for (int n = int.Parse(word[1]); n > 0 && !Engine.quit; n--)
                {
                    Engine.Frame();
                }
                break;
            case "show":
                Show(word[1]);
                break;
            default:
                throw new ArgumentException("unknown command");
        }
    }

    /// <summary>
    /// Finds the first object with that name in the scene list, active or not, or null. Prefabs are
    /// not in that list.
    /// </summary>
    static GameObject Named(string name) => Engine.objects.FirstOrDefault(g => g.name == name);

    /// <summary>A UI event, as a button's onClick calls it: ARG is a word for a string parameter, else the
    /// name of a scene object or an asset.</summary>
    static void Call(string objectName, string member, string arg)
    {
        // The member is written as Type.Method. Without a dot, part[1] throws.
        string[] part = member.Split('.');
        // The component is matched by its short type name, and the first match wins. When none
        // matches, component is null and the reflection call below throws.
        Component component = (Named(objectName) ?? throw new ArgumentException("no object " + objectName)).components
            .FirstOrDefault(c => c.GetType().Name == part[0]);
        // The method is chosen by name and parameter count only. Among public instance methods
        // with the same count, the first one reflection returns is used.
        MethodInfo method = component.GetType().GetMethods()
            .First(m => m.Name == part[1] && !m.IsStatic && m.GetParameters().Length == (arg == null ? 0 : 1));
        // A string parameter receives the word itself. Any other parameter receives the scene
        // object of that name, or else the stored asset; assets[arg] throws when neither exists.
        object[] values = arg == null ? null
            : new[] { method.GetParameters()[0].ParameterType == typeof(string) ? arg : (object)Named(arg) ?? assets[arg] };
        // An exception from the script arrives wrapped in TargetInvocationException, which
        // Engine.Try unwraps for the log line.
        method.Invoke(component, values);
    }

    static void Show(string name)
    {
        // Every object with the name is listed, including inactive ones and clones that share it.
        GameObject[] found = Engine.objects.Where(g => g.name == name).ToArray();
        if (found.Length == 0)
        {
            Console.WriteLine(name + " is not in the scene");
        }
        foreach (GameObject g in found)
        {
            Console.WriteLine($"{g.name} active={g.activeSelf}");
            foreach (Component c in g.components)
            {
                Console.WriteLine($"  {c.GetType().Name} {State(c)}");
            }
        }
    }

    /// <summary>
    /// Arms are tested in order, so a subtype must come before its base: an Image prints its
    /// sprite, not the Graphic line. Any other Behaviour prints only enabled, and other components
    /// print nothing.
    /// </summary>
    static string State(Component c) => c switch
    {
        Transform t => "position=" + t.position + (t.parent ? " parent=" + t.parent.gameObject.name : ""),
        Renderer r => $"enabled={r.enabled} texture={r.material.mainTexture?.name} emission={r.material.colors.GetValueOrDefault("_EmissionColor")}",
        Canvas v => $"enabled={v.enabled} camera={(v.worldCamera ? v.worldCamera.gameObject.name : "none")}",
        Image i => $"sprite={i.sprite?.name} alpha={i.alpha:0.00}",
        Graphic gr => $"alpha={gr.alpha:0.00}",
        Selectable s => "interactable=" + s.interactable,
        Animation a => $"enabled={a.enabled} playing={a.playing ?? "none"}" + (a.playing == null ? "" : " speed=" + a[a.playing].speed),
        AudioSource s => "clip=" + s.clip?.name,
        Behaviour b => "enabled=" + b.enabled,
        _ => ""
    };

    /// <summary>
    /// The public constructor has already put the object into the scene before name and tag are
    /// set. A null parent leaves it as a root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
    {
        var g = new GameObject { name = name, tag = tag };
        g.transform.SetParent(parent?.transform, false);
        return g;
    }

    /// <summary>
    /// Prefabs are kept out of the scene and recorded in assets, so scripts can Instantiate them
    /// and Call can pass them by name.
    /// </summary>
    static GameObject Prefab(string name, string tag = "Untagged")
    {
        GameObject prefab = Engine.Prefab(name);
        prefab.tag = tag;
        assets[name] = prefab;
        return prefab;
    }

    /// <summary>
    /// Creates and names the asset, then stores it under that name, replacing any earlier asset
    /// with the same name.
    /// </summary>
    static T Asset<T>(string name) where T : Object, new() => (T)(assets[name] = new T { name = name });

    static void BuildScene()
    {
        // Three 1x1 textures named coat1 to coat3. All three models and the Coat sprites share
        // them.
        Texture2D[] coats = Enumerable.Range(1, 3).Select(n => new Texture2D(1, 1, TextureFormat.ARGB32, false) { name = "coat" + n }).ToArray();
        var spin = Asset<AnimationClip>("Spin");
        var zoom = Asset<AnimationClip>("Zoom");
        Asset<AudioClip>("Click");

        // models[n - 1] pairs ImageTarget1 with ModelA and ImageTarget2 with ModelB. ModelC is
        // reachable only through each handler's gos.
        GameObject[] models = { Model("ModelA", coats, spin), Model("ModelB", coats, spin), Model("ModelC", coats, spin) };
        GameObject panel = Prefab("TempPanel", "TempUI");
        panel.AddComponent<Canvas>();
        panel.AddComponent<AttachCamera>().deleteExistingTempCanvas = true;
        Prefab("UIPanel", "UI");

        // Camera is a child of ARCamera and tagged MainCamera, so Camera.main returns it.
        // CloseCamera is disabled, so Camera.main skips it.
        Make("Camera", Make("ARCamera"), "MainCamera").AddComponent<Camera>();
        GameObject closeCamera = Make("CloseCamera", null, "CloseCam");
        closeCamera.AddComponent<Camera>().enabled = false;
        closeCamera.AddComponent<Animation>().AddClip(zoom, "Zoom");

        for (int n = 1; n <= 2; n++)
        {
            GameObject target = Make("ImageTarget" + n);
            // Puts the targets at (1, 0, 2) and (2, 0, 2).
            target.transform.position = new Vector3(n, 0, 2);
            // poster1 and poster2 are the names that "found" and "lost" look up.
            target.AddComponent<TrackableBehaviour>().TrackableName = "poster" + n;
            GameObject board = Make("Board" + n, target);
            board.AddComponent<MeshRenderer>();
            board.AddComponent<Collider>();
            // AddComponent on an active scene object sends Awake and OnEnable at once. So go and
            // gos, like the other fields set after AddComponent in this method, are set after
            // those messages but before Start.
            var handler = target.AddComponent<DefaultTrackableEventHandler>();
            handler.go = models[n - 1];
            handler.gos = models;
        }

        GameObject hide = Make("Hide");
        Make("Frame", hide);
        Make("Logo", hide);
        Make("GUI").AddComponent<GuiFuctions>();
        Make("LockAR").AddComponent<lockarHandler>();

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<Canvas>();
        // "ModelA(Clone)" is the name Engine.Clone gives an instantiated ModelA prefab.
        canvas.AddComponent<AttachCamera>().findObjPlayAnim = new[]
        {
            new AttachCamera.FindObjPlayAnimation { objectName = "ModelA(Clone)", animationName = "Spin", resumeAnimation = true }
        };
        canvas.AddComponent<Animation>().AddClip(spin, "Spin");
        var click = canvas.AddComponent<ClickListner>();
        click.audioSource = canvas.AddComponent<AudioSource>();
        click.parentUIComponent = Make("Panels", canvas);
        click._fadeImage = Make("Splash", canvas).AddComponent<Image>();
        click._fadeText = Make("Title", canvas).AddComponent<Text>();
        click._fadeTime = 1;
        click.deleteTempUI = true;
        Make("Button", canvas).AddComponent<Button>();
        Make("Toggle", canvas).AddComponent<Toggle>();
        Make("InputField", canvas).AddComponent<InputField>();
        GameObject coat = Make("Coat", canvas);
        // Sprite.Create copies the texture's name, so the sprites are also named coat1 to coat3.
        // Coat starts with coat1.
        Sprite[] sprites = coats.Select(t => Sprite.Create(t, new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
        coat.AddComponent<Image>().sprite = sprites[0];
        var change = coat.AddComponent<ChangeTextures>();
        change.threeD2D = false;
        change.texturesSprite = sprites;
    }

    /// <summary>
    /// The prefab starts showing coat1, holds all three coats for ChangeTextures, glows orange (1,
    /// 0.5, 0) and carries the Spin clip.
    /// </summary>
    static GameObject Model(string name, Texture2D[] coats, AnimationClip spin)
    {
        GameObject model = Prefab(name);
        model.AddComponent<MeshRenderer>().material.mainTexture = coats[0];
        model.AddComponent<ChangeTextures>().textures3d = coats;
        var glow = model.AddComponent<Glowing>();
        glow.getMaterial = true;
        glow.emissionColor = new Color(1, 0.5f, 0);
        model.AddComponent<Animation>().AddClip(spin, "Spin");
        return model;
    }
}
