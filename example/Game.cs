using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// The host's side of a run: starts the level, plays one command a line into it and tells what
/// changed (objects shown or hidden, texts, sounds, renderers, the player's position) and what the
/// game logged.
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
        if (words.Length > 0 && !Run(words))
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
                Host.SetKey(key, true);
                Host.Run(Seconds(2));
                Host.SetKey(key, false);
                return true;
            case "axis" when w.Length >= 3:
                string axis = string.Join(" ", w.Skip(1).TakeWhile(s => !float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _)));
                int at = axis.Split(' ').Length + 1;
                Host.SetAxis(axis, float.Parse(w[at], CultureInfo.InvariantCulture));
                Host.Run(Seconds(at + 1));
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
        }
        state["AudioListener volume"] = AudioListener.volume.ToString(CultureInfo.InvariantCulture);
        state["Quality level"] = QualitySettings.GetQualityLevel().ToString();
        if (Find("Player") is GameObject player)
            state["Player position"] = player.transform.position.ToString();
        return state;
    }
}
