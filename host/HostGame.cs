using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Rewired.ComponentControls;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// The engine's part for a player at a console: boots the first scene and runs typed commands.
public static class HostGame
{
    public static bool HasQuit { get; private set; }

    public static void Boot(string dataDir, int seed)
    {
        HasQuit = false;
        Directory.CreateDirectory(dataDir);
        Application.SetPersistentDataPath(dataDir);
        UnityEngine.Random.InitState(seed);
        Assets.Build();
        Engine.RegisterScene("Initializer", Scenes.Initializer);
        Engine.RegisterScene("LoadingScene", Scenes.Loading);
        Engine.RegisterScene(GameManager.MAIN_MENU_SCENE, Scenes.MainMenu);
        Engine.RegisterScene(GameManager.GAME_SCENE, Scenes.Game);
        Engine.Start("Initializer");
    }

    public static string Execute(string commandLine)
    {
        var parts = commandLine.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length == 0 || HasQuit) return "";
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        switch (parts[0])
        {
            case "wait":
                if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float s)) return "wait needs seconds";
                Engine.Run(s);
                return "";
            case "tap": return Tap(arg);
            case "hold": Rewired.ReInput.SetButton(ControllerActions.JUMP, true); return "";
            case "release": Rewired.ReInput.SetButton(ControllerActions.JUMP, false); return "";
            case "screen": return Screen();
            case "quit": Engine.Quit(); HasQuit = true; return "";
            default: return "unknown command: " + parts[0];
        }
    }

    static string Bare(string name) => name.EndsWith("(Clone)") ? name.Substring(0, name.Length - 7).Trim() : name;

    static IEnumerable<Transform> Walk(Transform t)
    {
        yield return t;
        for (int i = 0; i < t.childCount; i++)
            foreach (var c in Walk(t.GetChild(i))) yield return c;
    }

    static bool Interactable(Component b) => b is TouchButton tb ? tb.interactable : ((Button)b).interactable;

    static Component ButtonOf(GameObject go) => (Component)go.GetComponent<TouchButton>() ?? go.GetComponent<Button>();

    // "NAME N" taps the Nth active button of that name (as `screen` lists them), e.g. one shop item.
    public static string Tap(string name)
    {
        int at = name.LastIndexOf(' '), n = 0;
        if (at > 0 && int.TryParse(name.Substring(at + 1), out n)) name = name.Substring(0, at);
        var buttons = Engine.Roots.SelectMany(r => Walk(r.transform))
            .Where(t => Bare(t.name) == name && t.gameObject.activeInHierarchy && ButtonOf(t.gameObject))
            .Select(t => ButtonOf(t.gameObject)).ToList();
        if (buttons.Count == 0) return "no active button named " + name;
        var button = n > 0 ? buttons.ElementAtOrDefault(n - 1) : buttons.FirstOrDefault(Interactable);
        if (n > buttons.Count) return "no button " + n + " named " + name;
        if (!button || !Interactable(button)) return name + " is not interactable";
        try
        {
            if (button is TouchButton touch) touch.Tap();
            else ((Button)button).onClick.Invoke();
        }
        catch (Exception e) { Debug.LogException(e); }
        return "tapped " + name;
    }

    static bool Shown(Component c) => c && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

    // The texts under t, and the skin a visible Spine portrait wears.
    static string Texts(Transform t) => string.Join(" ", Walk(t).Select(c =>
    {
        var text = c.GetComponent<TextMeshProUGUI>();
        var skeleton = c.GetComponent<SkeletonGraphic>();
        return Shown(text) && !string.IsNullOrEmpty(text.text) ? text.text.Replace('\n', ' ')
            : Shown(skeleton) && skeleton.Skeleton.Skin != null ? "(skin " + skeleton.Skeleton.Skin.Name + ")" : null;
    }).Where(x => x != null));

    // A list entry (a leaderboard row, an achievement slot): an object whose texts are all its own children.
    static bool IsEntry(Transform t) => !t.GetComponent<TextMeshProUGUI>() && t.childCount > 1
        && Walk(t).Count(c => c.GetComponent<TextMeshProUGUI>()) > 1
        && Walk(t).All(c => !c.GetComponent<TextMeshProUGUI>() || c.parent == t);

    // Each visible menu, dialog and HUD part with its texts and buttons, then the world's state.
    public static string Screen()
    {
        var sb = new StringBuilder();
        var canvas = GameManager.Instance ? GameManager.Instance.transform.Find("Canvas") : null;
        if (canvas)
            for (int i = 0; i < canvas.childCount; i++)
                Section(sb, canvas.GetChild(i));
        foreach (var root in Engine.Roots.Where(r => !canvas || r != canvas.root.gameObject).ToList()) Section(sb, root.transform);

        var player = GameManager.Instance && GameManager.Instance.PlayerInfo != null ? GameManager.Instance.PlayerInfo.PlayerController : null;
        if (player && player.gameObject.activeInHierarchy)
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "player: {0} (skin {1}) x={2:0.00} y={3:0.00} lives={4}{5}", player.playableCharacter,
                player.PlayerSkinController.Skin, player.transform.position.x, player.transform.position.y, player.PlayerLivesController.Lives.Value, player.IsDead.Value ? " (dead)" : ""));
        if (ThemeController.Instance) sb.AppendLine("theme: " + ThemeController.Instance.CurrentTheme);
        var music = SoundTrackManager.Instance ? SoundTrackManager.Instance.GetComponent<AudioSource>() : null;
        sb.AppendLine("music: " + (music && music.isPlaying && music.clip ? music.clip.name : "none"));
        foreach (var label in GUILayout.Drawn) sb.AppendLine("gui: " + label);
        if (Time.timeScale == 0) sb.AppendLine("time: paused");
        return sb.ToString().TrimEnd();
    }

    static void Section(StringBuilder sb, Transform screen)
    {
        if (!screen.gameObject.activeInHierarchy) return;
        var lines = new List<string>();
        var done = new HashSet<Transform>();
        foreach (var t in Walk(screen))
        {
            if (!t.gameObject.activeInHierarchy || done.Contains(t)) continue;
            var b = ButtonOf(t.gameObject);
            bool button = Shown(b), entry = !button && t != screen && IsEntry(t);
            if (button || entry)
            {
                foreach (var c in Walk(t)) done.Add(c);
                string label = Texts(t);
                if (entry && Walk(t).Any(c => Shown(c.GetComponent<Image>()) && c.GetComponent<Image>().color != Color.white)) label += " (highlighted)";
                if (button) lines.Add("  [" + Bare(t.name) + "]" + (label.Length > 0 ? " " + label : "") + (Interactable(b) ? "" : " (not interactable)"));
                else if (label.Length > 0) lines.Add("  " + Bare(t.name) + ": " + label);
                continue;
            }
            var text = t.GetComponent<TextMeshProUGUI>();
            if (t.GetComponent<SkeletonGraphic>())
            {
                foreach (var c in Walk(t)) done.Add(c);
                lines.Add("  portrait: " + Texts(t));
            }
            else if (Shown(text) && !string.IsNullOrEmpty(text.text)) lines.Add("  " + Bare(t.name) + ": " + text.text.Replace('\n', ' '));
        }
        if (lines.Count == 0) return;
        sb.AppendLine(Bare(screen.name));
        foreach (var l in lines) sb.AppendLine(l);
    }
}
