using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays Unity's part for the scripts: the build order of scenes, one command a line of input, the
/// frames and what a player would see.
/// </summary>
public class Host
{
    public const float FrameTime = 1f / 60f;
    public static readonly string[] BuildOrder = { "MainMenu", "LevelSelection", "GamePlay", "DriftStage" };

    public bool Quit { get; private set; }

    public Host(string prefsFile = null, string logFile = null)
    {
        Engine.Reset();
        if (prefsFile != null) PlayerPrefs.UseFile(prefsFile);
        Debug.logFile = logFile;
        Scenes.Register();
        Engine.LoadScene(0);
    }

    /// <summary>Runs one command; returns what it prints. The player quits when the game asks to.</summary>
    public string Run(string line)
    {
        string output = Command(line);
        if (Application.quitRequested && !Quit) Command("quit");
        return output;
    }

    string Command(string line)
    {
        string[] w = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return "";
        switch (w[0])
        {
            case "frames":
                Frames(int.Parse(w[1]));
                return "";
            case "click":
                return Click(w[1], w.Length > 2 ? w[2] : null);
            case "press":
            case "release":
                Input.SetMouseButton(w[0] == "press");
                Pointer(w[0] == "press");
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                break;
            case "drag":
                Input.MoveMouse(Number(w[1]));
                break;
            case "swipe":
                Input.AddTouch(new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(Number(w[1]), 0f) });
                break;
            case "load":
                int index = Array.IndexOf(BuildOrder, w[1]);
                if (index < 0) SceneManager.LoadScene(w[1]);
                else Engine.LoadScene(index);
                return "";
            case "show":
                return Show();
            case "quit":
                // Prefs are saved on quit, as Unity saves them.
                PlayerPrefs.Save();
                Quit = true;
                return "";
            default:
                return "unknown command: " + w[0];
        }
        // Input lasts one frame.
        Frames(1);
        return "";
    }

    public void Frames(int n)
    {
        for (int i = 0; i < n && !Application.quitRequested; i++) Engine.Frame(FrameTime);
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>The first active object of the type named, as the inspector binds a button to it.</summary>
    public static T Find<T>() where T : Component { return Object.FindObjectOfType(typeof(T)) as T; }

    static Component Find(string typeName)
    {
        Type type = typeof(GameManager).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName && typeof(Component).IsAssignableFrom(t));
        return type == null ? null : Object.FindObjectOfType(type) as Component;
    }

    // The full-screen touch area in the drift stage calls the car's OnPointerUpDown.
    static void Pointer(bool down)
    {
        CarController_Mobile car = Find<CarController_Mobile>();
        if (car != null && Engine.Objects.Any(g => g.name == "TouchArea" && g.activeInHierarchy)) car.OnPointerUpDown(down);
    }

    // A UI button or event: a public method with no argument or one int, float, bool, string or
    // GameObject (by name).
    static string Click(string target, string arg)
    {
        string[] p = target.Split('.');
        Component script = p.Length == 2 ? Find(p[0]) : null;
        if (script == null) return "no active " + p[0];
        MethodInfo m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == p[1] && x.GetParameters().Length == (arg == null ? 0 : 1));
        if (m == null) return "no method " + target + (arg == null ? "()" : "(arg)");
        object[] args = new object[0];
        if (arg != null)
        {
            Type t = m.GetParameters()[0].ParameterType;
            args = new[] { t == typeof(GameObject) ? Engine.Objects.FirstOrDefault(g => g.name == arg)
                : t == typeof(float) ? Number(arg) : Convert.ChangeType(arg, t, CultureInfo.InvariantCulture) };
        }
        try { m.Invoke(script, args); }
        catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return "exception: " + e.InnerException.Message; }
        return "";
    }

    /// <summary>What a player would see: the scene, the active panels, texts and sliders, and the world.</summary>
    public string Show()
    {
        StringBuilder s = new StringBuilder();
        s.AppendLine("scene " + SceneManager.GetActiveScene().name + ", coins " + PlayerPrefs.GetInt(GameConstants.currency)
            + (Time.timeScale != 1f ? ", time scale " + Time.timeScale.ToString("0.###", CultureInfo.InvariantCulture) : ""));
        foreach (GameObject canvas in Engine.Objects.Where(g => g.name == "Canvas" && g.activeInHierarchy).ToList()) ScreenTree(s, canvas.transform, 1);
        Camera cam = Camera.main;
        if (cam != null) s.AppendLine("camera " + cam.transform.position + " heading " + cam.transform.eulerAngles.y.ToString("F0"));
        foreach (GameObject g in Engine.Objects.Where(g => g.activeInHierarchy && g.transform.parent == null && g.name.StartsWith("CarBody")).ToList())
            s.AppendLine("showroom car " + g.name);
        SmoothRandomPosition prop = Find<SmoothRandomPosition>();
        if (prop != null) s.AppendLine(prop.name + " " + prop.transform.position);
        CarController_Mobile car = Find<CarController_Mobile>();
        if (car != null) s.AppendLine("car " + car.transform.position + " heading " + car.transform.eulerAngles.y.ToString("F0"));
        TrackGenerator track = Find<TrackGenerator>();
        if (track != null && GameManager.instance)
            s.AppendLine("next corner " + track.GetRowStartPosition(GameManager.instance.GetCorners == 0 ? 0 : 1));
        GamePlayManager level = Find<GamePlayManager>();
        if (level != null)
        {
            s.AppendLine("level " + GameConstants.activeLevel + ", car " + level.playerCar.transform.position);
            foreach (GameObject g in level.lm.levels.Where(g => g.activeSelf)) s.AppendLine(g.name + " is laid out");
        }
        if (iTween.cameraFadeAlpha >= 0f) s.AppendLine("fade " + iTween.cameraFadeAlpha.ToString("F2"));
        if (Shader.GetGlobalFloat("_BlinkingValue") != 0f) s.AppendLine("car blinking");
        if (Application.openedURL != null) s.AppendLine("opened " + Application.openedURL);
        return s.ToString().TrimEnd();
    }

    static void ScreenTree(StringBuilder s, Transform t, int depth)
    {
        if (!t.gameObject.activeInHierarchy) return;
        string line = new string(' ', depth * 2) + t.name;
        Text text = t.GetComponent<Text>();
        Slider slider = t.GetComponent<Slider>();
        RawImage image = t.GetComponent<RawImage>();
        if (text != null) line += ": \"" + text.text + "\"";
        if (slider != null) line += ": " + slider.value.ToString("0.##") + " of " + slider.minValue.ToString("0.##") + ".." + slider.maxValue.ToString("0.##");
        if (image != null && image.texture != null) line += ": " + image.texture.name;
        s.AppendLine(line);
        for (int i = 0; i < t.childCount; i++) ScreenTree(s, t.GetChild(i), depth + 1);
    }
}
