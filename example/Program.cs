using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: builds the scene, runs the frame loop at a fixed frame time and reads commands,
/// one a line: tap NAME, drag DX DY, wait SECONDS, show, quit.
/// </summary>
public class Host
{
    public Scene Scene { get; }
    readonly TextWriter output;

    public Host(TextWriter output, int seed, bool multiplayer)
    {
        this.output = output;
        Engine.Reset();
        Engine.Log = output;
        UnityEngine.Random.InitState(seed);
        Scene = Scene.Build(multiplayer);
        Engine.Frame();
    }

    public bool Quit => Engine.QuitRequested;

    /// <summary>Runs one command; unreadable lines and names not on screen print one line and change nothing.</summary>
    public void Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        string rest = words.Length > 1 ? words[1].Trim() : "";
        string[] numbers = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (command == "tap" && rest != "") Tap(rest);
        else if (command == "drag" && numbers.Length == 2 && Number(numbers[0], out float dx) && Number(numbers[1], out float dy)) Drag(dx, dy);
        else if (command == "wait" && numbers.Length == 1 && Number(numbers[0], out float seconds) && seconds >= 0) Engine.Run(seconds);
        else if (command == "show" && rest == "") Show();
        else if (command == "quit" && rest == "") Application.Quit();
        else if (command != "") output.WriteLine("cannot read: " + line.Trim());
    }

    static bool Number(string s, out float value) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    /// <summary>The enabled camera that draws this layer.</summary>
    Camera CameraFor(int layer) =>
        new[] { Scene.HudCamera, Scene.MenuCamera, Scene.MainCamera }.FirstOrDefault(c => c.enabled && c.gameObject.activeInHierarchy && (c.cullingMask & (1 << layer)) != 0);

    /// <summary>The active object of that name that a camera draws, aimed at through its collider when it has one.</summary>
    bool Aim(string name, out Camera camera, out Vector3 screen)
    {
        camera = null;
        screen = Vector3.zero;
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name != name || !go.activeInHierarchy) continue;
            Collider collider = go.transform.GetComponentsInChildren<Collider>().FirstOrDefault();
            GameObject target = collider != null ? collider.gameObject : go;
            camera = CameraFor(target.layer);
            if (camera == null) continue;
            screen = camera.WorldToScreenPoint(collider != null ? target.transform.TransformPoint(collider.center) : go.transform.position);
            return true;
        }
        return false;
    }

    void Tap(string name)
    {
        if (!Aim(name, out _, out Vector3 screen))
        {
            output.WriteLine("not on screen: " + name);
            return;
        }
        Input.Press(screen);
        Engine.Frame();
        Input.Release(screen);
        Engine.Frame();
        // What the release invokes runs on the next frame.
        Engine.Frame();
    }

    void Drag(float dx, float dy)
    {
        if (!Aim("BestBall", out _, out Vector3 start))
        {
            output.WriteLine("not on screen: BestBall");
            return;
        }
        const int steps = 10;
        Input.Press(start);
        Engine.Frame();
        for (int i = 1; i <= steps; i++)
        {
            Input.mousePosition = start + new Vector3(dx * i / steps, dy * i / steps, 0);
            Engine.Frame();
        }
        Input.Release(Input.mousePosition);
        Engine.Frame();
    }

    /// <summary>One line per drawn object: its path, then its text or its material (a die shows its face).</summary>
    void Show()
    {
        Dice dice = Scene.Scripts.GetComponent<Dice>();
        foreach (GameObject go in Engine.Objects)
        {
            Camera camera = CameraFor(go.layer);
            if (!go.activeInHierarchy || camera == null) continue;
            TextMesh text = go.GetComponent<TextMesh>();
            // A text reads from its front only; seen edge-on or from behind it is not drawn.
            if (text != null && Vector3.Dot(go.transform.forward, camera.transform.forward) < 0.1f) continue;
            Renderer renderer = go.GetComponent<Renderer>();
            string what;
            // A text or sprite faded to alpha 0 is not drawn.
            if (text != null && text.color.a > 0f) what = "\"" + text.text.Replace("\n", " ") + "\"";
            else if (text == null && renderer != null && renderer.enabled && !(renderer is SpriteRenderer faded && faded.color.a <= 0f))
                what = renderer is SpriteRenderer sprite && sprite.sprite != null ? sprite.sprite.name : renderer.material.name;
            else continue;
            if (go.name == "Dice") what += " " + Face(dice, go.transform);
            output.WriteLine(Path(go.transform) + ": " + what);
        }
    }

    // The face whose resting rotation is nearest the die's.
    static int Face(Dice dice, Transform die)
    {
        int best = 0;
        for (int i = 1; i < dice.numberRot.Length; i++)
            if (Quaternion.Angle(die.localRotation, Quaternion.Euler(dice.numberRot[i])) < Quaternion.Angle(die.localRotation, Quaternion.Euler(dice.numberRot[best]))) best = i;
        return best + 1;
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    public static int Main(string[] args)
    {
        int seed = Environment.TickCount;
        bool multiplayer = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], out seed)) i++;
            else if (args[i] == "--multiplayer") multiplayer = true;
            else if (args[i] == "--prefs" && i + 1 < args.Length) PlayerPrefs.FilePath = args[++i];
            else
            {
                Console.Error.WriteLine("usage: [--seed N] [--multiplayer] [--prefs FILE]");
                return 2;
            }
        }
        Host host = new Host(Console.Out, seed, multiplayer);
        string line;
        while (!host.Quit && (line = Console.ReadLine()) != null) host.Execute(line);
        return 0;
    }
}
