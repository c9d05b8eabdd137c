// The host's part: runs the engine stand-in's frames on input lines and prints the screen as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public static bool Quit => Engine.quit;

    public static void Start(string scene)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.quitRequested = Engine.quit = false;
        Scenes.Register();
        SceneManager.LoadScene(scene);
    }

    // 每行一条命令：wait N, hold KEY N, press KEY, click NAME, type NAME TEXT, show [NAME]
    public static string Run(params string[] lines)
    {
        var screen = new StringBuilder();
        foreach (string line in lines)
        {
            string[] words = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || Quit)
                continue;
            string arg = words.Length > 1 ? words[1] : "";
            switch (words[0])
            {
                case "wait": Frames(int.Parse(arg)); break;
                case "hold":
                case "press":
                    if (!Enum.TryParse(arg, true, out KeyCode code))
                        screen.AppendLine("no key named " + arg);
                    else
                        Hold(code, words[0] == "press" ? 1 : int.Parse(words[2]));
                    break;
                case "click":
                    if (Find(arg) == null)
                        screen.AppendLine("nothing active named " + arg);
                    Frames(1, () => Click(arg));
                    break;
                case "type":
                    var field = Find(arg)?.GetComponent<InputField>();
                    if (field == null)
                        screen.AppendLine("no active input field named " + arg);
                    else
                        field.text = words.Length > 2 ? words[2] : "";
                    break;
                case "show": screen.Append(Show(arg)); break;
                default: screen.AppendLine("unknown command: " + line); break;
            }
        }
        if (Quit)
            screen.AppendLine("== quit ==");
        return screen.ToString();
    }

    public static GameObject Find(string name) =>
        Engine.objects.FirstOrDefault(go => go.live && go.activeInHierarchy && go.name == name);

    public static void Frames(int count, Action input = null)
    {
        for (int i = 0; i < count && !Quit; i++)
        {
            // 设备替身：正在播放的背景音乐的频谱
            if (Scenes.BGM != null)
                Scenes.BGM.spectrum = Enumerable.Range(0, 256).Select(k => 0.02f / (1 + k) * (1.5f + Mathf.Sin(3 * Time.unscaledTime + k / 64f))).ToArray();
            var start = DateTime.Now;
            Engine.Frame(input);
            // 等网络时每帧按真实的 1/60 秒走
            bool network = SceneManager.GetActiveScene().name == "WeChatPay" || Engine.coroutines.Any(c => c.operation != null && !c.operation.isDone);
            TimeSpan left = TimeSpan.FromSeconds(Time.frameLength) - (DateTime.Now - start);
            if (network && left > TimeSpan.Zero)
                Thread.Sleep(left);
        }
    }

    static void Hold(KeyCode code, int frames)
    {
        Input.held.Add(code);
        Frames(frames);
        Input.held.Remove(code);
    }

    // 按钮可交互时触发 onClick，否则交给物体上的 IPointerClickHandler
    static void Click(string name)
    {
        GameObject go = Find(name);
        var button = go?.GetComponent<Button>();
        if (button != null)
        {
            if (button.interactable)
                button.onClick.Invoke();
        }
        else if (go != null)
            foreach (IPointerClickHandler handler in go.GetComponents<IPointerClickHandler>())
                handler.OnPointerClick(new PointerEventData());
    }

    static string Show(string prefix)
    {
        var screen = new StringBuilder();
        screen.AppendLine($"== {SceneManager.GetActiveScene().name}  t={Time.time:F2}s  {Screen.width}x{Screen.height}  volume {AudioListener.volume} ==");
        foreach (GameObject go in Engine.objects.Where(go => go.live && go.activeInHierarchy))
        {
            Transform t = go.transform;
            string path = go.name;
            for (Transform p = t.parent; p != null; p = p.parent)
                path = p.name + "/" + path;
            if (!go.name.StartsWith(prefix) && !path.StartsWith(prefix))
                continue;
            var shown = new List<string>();
            foreach (Component c in go.components)
            {
                if (c is Text text)
                    shown.Add($"alpha {text.color.a:F2} \"{text.text.Replace("\n", "\\n")}\"");
                else if (c is Image image)
                    shown.Add($"image alpha {image.color.a:F2}");
                else if (c is CanvasGroup group)
                    shown.Add($"group alpha {group.alpha:F2}");
                else if (c is SpriteRenderer sprite)
                    shown.Add($"sprite {sprite.color}{(sprite.sprite != null ? " frame " + sprite.sprite.name : "")}{(sprite.enabled ? "" : " off")}");
                else if (c is TrailRenderer trail)
                    shown.Add($"trail width {trail.widthMultiplier:F2} time {trail.time:F2}{(trail.enabled ? "" : " off")}");
                else if (c is AudioSource audio && audio.clip != null)
                    shown.Add($"audio {audio.clip.name} {(audio.isPlaying ? "playing" : "silent")} volume {audio.volume:F2} pitch {audio.pitch:F1}");
                else if (c is Button button && !button.interactable)
                    shown.Add("(not interactable)");
            }
            if (shown.Count == 0)
                continue;
            Vector2 position = t is RectTransform rect ? rect.anchoredPosition : (Vector2)t.position;
            float angle = (t.eulerAngles.z + 180) % 360 - 180;
            screen.AppendLine($"{path}  {position}" + (Mathf.Abs(t.lossyScale.x - 1) > 0.005f ? $"  scale {t.lossyScale.x:F2}" : "")
                              + (Mathf.Abs(angle) > 0.05f ? $"  rot {angle:F1}" : "") + "  " + string.Join("  ", shown));
        }
        return screen.ToString();
    }
}
