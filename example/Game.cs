using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The host's side of a run: starts the level, plays one command a line into it and tells what
/// changed (objects shown or hidden, texts, sounds, renderers, animators, the player's and the enemy's
/// positions, the view) and what the game logged.
/// </summary>
public class Game
{
    readonly List<string> output = new List<string>();

    public Game()
    {
        Host.Reset();
        Host.Log = output.Add;
        Host.SceneLoader = Level.Load;
        Host.Load("Level");
    }

    public static GameObject Find(string name) => Host.Objects.FirstOrDefault(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>Runs one command line and returns what it printed.</summary>
    public List<string> Do(string line)
    {
        output.Clear();
        var before = Snapshot();
        string[] words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        bool understood;
        try { understood = words.Length == 0 || Run(words); }
        catch (Exception e) when (e is FormatException or OverflowException or InvalidCastException or IndexOutOfRangeException) { understood = false; }
        if (!understood)
            output.Add("? " + line.Trim());
        foreach (var (key, value) in Snapshot())
        {
            if (!before.TryGetValue(key, out string old) || old != value)
                output.Add($"{key}: {value}");
        }
        return output.ToList();
    }

    bool Run(string[] w)
    {
        float Seconds(int i) => w.Length > i ? float.Parse(w[i], CultureInfo.InvariantCulture) : Host.FrameTime;
        switch (w[0])
        {
            case "key" when w.Length >= 2 && Enum.TryParse(w[1], out KeyCode key):
                float pressed = Seconds(2);
                Host.SetKey(key, true);
                Host.Run(pressed);
                Host.SetKey(key, false);
                return true;
            case "hold" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode held):
                Host.SetKey(held, true);
                return true;
            case "release" when w.Length == 2 && Enum.TryParse(w[1], out KeyCode released):
                Host.SetKey(released, false);
                return true;
            case "axis" when w.Length >= 3:
                string axis = string.Join(" ", w.Skip(1).TakeWhile(s => !float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _)));
                int at = axis.Split(' ').Length + 1;
                float value = float.Parse(w[at], CultureInfo.InvariantCulture), set = Seconds(at + 1);
                Host.SetAxis(axis, value);
                Host.Run(set);
                Host.SetAxis(axis, 0f);
                return true;
            case "wait" when w.Length == 2:
                Host.Run(Seconds(1));
                return true;
            case "touch" when w.Length == 2:
                var target = Find(w[1])?.GetComponent<Collider>();
                if (target == null)
                    output.Add($"no object '{w[1]}' with a collider");
                else
                    Host.Touch(Find("Player").GetComponent<Collider>(), target);
                return true;
            case "send" when w.Length >= 3:
                var receiver = Find(w[1]);
                if (receiver == null)
                    output.Add($"no object '{w[1]}'");
                else
                    receiver.SendMessage(w[2], w.Length > 3 ? string.Join(" ", w.Skip(3)) : null);
                return true;
            default:
                return false;
        }
    }

    static Dictionary<string, string> Snapshot()
    {
        var state = new Dictionary<string, string>();
        foreach (var go in Host.Objects)
        {
            state[go.name] = go.activeSelf ? "shown" : "hidden";
            if (go.GetComponent<TextMeshProUGUI>() is TextMeshProUGUI text && text != null)
                state[go.name + " text"] = text.text;
            if (go.GetComponent<AudioSource>() is AudioSource audio && audio != null)
                state[go.name + " sound"] = audio.isPlaying ? $"playing {audio.clip?.name}".TrimEnd() : "stopped";
            if (go.GetComponent<Renderer>() is Renderer renderer && renderer != null)
                state[go.name + " renderer"] = renderer.enabled ? "on" : "off";
            if (go.GetComponent<Animator>() is Animator animator && animator != null)
                state[go.name + " animator"] = animator.Describe();
        }
        state["AudioListener volume"] = AudioListener.volume.ToString(CultureInfo.InvariantCulture);
        state["Quality level"] = QualitySettings.GetQualityLevel().ToString();
        if (Find("Player") is GameObject player)
        {
            state["Player position"] = player.transform.position.ToString();
            Vector3 look = Find("Camera").transform.forward, body = player.transform.forward;
            state["View"] = $"pitch {Degrees(-Math.Asin(Mathf.Clamp(look.y, -1f, 1f)))}, yaw {Degrees(Math.Atan2(body.x, body.z))}";
        }
        if (Find("Enemy") is GameObject enemy && enemy.activeSelf)
            state["Enemy position"] = enemy.transform.position.ToString();
        return state;
    }

    static int Degrees(double radians) => (int)Math.Round(radians / Mathf.Deg2Rad);
}
