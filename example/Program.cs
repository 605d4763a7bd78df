// The example host: it does the part of the host program that Unity plays for the game, on the
// engine stand-in in stubs/. It loads the Menu scene, runs frames of 0.02 s and turns typed
// commands, one a line, into input. It has no game logic of its own.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public const float Step = 0.02f;
    static readonly KeyCode[] None = new KeyCode[0];
    const string Help = "commands: wait S | key K | hold K[+K...] S | look DX DY | click | press NAME | set NAME VALUE | scene";

    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Menu");
        Engine.Frame(Step);
        Engine.Frame(Step);
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
            return;
        try
        {
            switch (w[0])
            {
                case "wait":
                    Run(Number(w[1]), None);
                    break;
                case "key":
                    Run(Step, new[] { Key(w[1]) });
                    break;
                case "hold":
                    Run(Number(w[2]), w[1].Split('+').Select(Key).ToArray());
                    break;
                case "look":
                    Run(Step, None, false, Number(w[1]), Number(w[2]));
                    break;
                case "click":
                    Run(Step, None, true);
                    break;
                case "press":
                case "set":
                    var target = Engine.Objects().FirstOrDefault(g => g.name == w[1] && g.activeInHierarchy);
                    if (target == null)
                        Console.WriteLine($"no active object named {w[1]}");
                    else if (w[0] == "press")
                        target.GetComponent<Button>()?.onClick.Invoke();
                    else
                        Set(target, w[2]);
                    Run(Step, None);
                    break;
                case "scene":
                    Print();
                    break;
                default:
                    Console.WriteLine(Help);
                    break;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
        {
            Console.WriteLine(Help);
        }
        catch (Exception e)
        {
            Engine.LogException(e);
        }
    }

    // Runs frames for the given seconds: the keys go down on the first frame and stay held; the
    // click and the mouse move come on the first frame only.
    static void Run(float seconds, KeyCode[] keys, bool click = false, float dx = 0, float dy = 0)
    {
        for (int i = 0; (i == 0 || (i + 0.5f) * Step < seconds) && !Engine.quit; i++)
        {
            if (i == 0)
                Input.Set(keys, keys, click, dx, dy);
            else
                Input.Set(keys, None, false, 0, 0);
            Engine.Frame(Step);
        }
        Input.Set(None, None, false, 0, 0);
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);
    static KeyCode Key(string name) => Enum.Parse<KeyCode>(name, true);

    static void Set(GameObject target, string value)
    {
        if (target.GetComponent<Slider>() is Slider slider)
            slider.value = Number(value);
        else if (target.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
            dropdown.value = int.Parse(value);
        else if (target.GetComponent<Toggle>() is Toggle toggle)
            toggle.isOn = bool.Parse(value);
    }

    // What the screen would show: each active object and what it displays.
    static void Print()
    {
        Scenes.Data.Mixer.GetFloat("Master", out float volume);
        Console.WriteLine($"time scale {Time.timeScale}, cursor {Cursor.lockState}, skybox {RenderSettings.skybox?.name ?? "none"}, " +
            $"Master {volume} dB, fullscreen {Screen.fullScreen}, {Screen.width}x{Screen.height}");
        foreach (var g in Engine.Objects().Where(g => g.activeInHierarchy))
        {
            string shown = "";
            if (g.GetComponent<TMP_Text>() is TMP_Text text)
                shown += $" \"{text.text.Replace("\n", " | ")}\"";
            if (g.GetComponent<Image>() is Image image && image.color.a > 0)
                shown += $" [{(image.sprite ? image.sprite.name : "-")} {image.color}]";
            if (g.GetComponent<RawImage>() is RawImage raw && raw.texture && raw.color.a > 0)
                shown += $" [{raw.texture.width}x{raw.texture.height} picture]";
            if (g.GetComponent<Slider>() is Slider slider)
                shown += $" [{slider.value:0.##} of {slider.maxValue:0.##}]";
            if (g.GetComponent<Camera>())
                shown += $" facing {g.transform.eulerAngles}";
            if (g.GetComponent<Animator>() is Animator animator && animator.GetInteger("state") != 0)
                shown += $" [tips open: {animator.GetInteger("state")}]";
            if (g.GetComponent<Toggle>() is Toggle toggle)
                shown += $" [{(toggle.isOn ? "on" : "off")}]";
            if (g.GetComponent<ParticleSystem>() is ParticleSystem particles && particles.isPlaying
                || g.GetComponent<AudioSource>() is AudioSource sound && sound.isPlaying)
                shown += " (playing)";
            var root = g.transform;
            while (root.parent != null)
                root = root.parent;
            Console.WriteLine(root.gameObject.name == "Canvas" ? $"  {g.name}{shown}" : $"{g.name} {g.transform.position}{shown}");
        }
    }
}
