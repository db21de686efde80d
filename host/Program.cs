// The start: what the engine's player does, in the fewest lines. It runs the frame loop and reads its
// commands from standard input, or from a file named on the command line, and prints the log.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // The quitting handler sets this flag; FramesUntil receives it as a stop condition, and
        // the loop checks it after every command.
        bool quitRequested = false;
        Application.quitting += () => quitRequested = true;
        SceneManager.LoadScene("boot");
        // A path given as the first argument replaces standard input as the command source.
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            // The line is split into at most two words, the command and everything after it, so
            // "axis Move Horizontal 0.5" gives "axis" and "Move Horizontal 0.5".
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped without output.
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            switch (words[0])
            {
                case "frames":
                    // The argument is the frame count; the frame number printed afterwards shows
                    // where the run stopped.
                    EngineLoop.FramesUntil(() => quitRequested, int.Parse(words[1]));
                    Console.WriteLine("frame " + Time.frameCount);
                    break;
                case "type":
                    // A literal backslash-b in the text becomes a backspace character, so "ab\bc"
                    // types a, b, a backspace, then c.
                    Input.Type(words[1].Replace("\\b", "\b"));
                    break;
                case "keyup":
                    // The argument must be a KeyCode member name such as Space.
                    Input.Release((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    break;
                case "screen":
                    foreach (ParticleSystem particles in UnityEngine.Object.FindObjectsOfType<ParticleSystem>()) if (particles.isPlaying) Console.WriteLine("particles " + PathOf(particles.transform));
                    // A behaviour is reported only when OnScreen holds and its combined alpha is
                    // above zero. An Image with fill below 1 reports its fill, and one with fill
                    // exactly 1 and a sprite reports the sprite name, so no Image prints both
                    // lines.
                    foreach (GameObject root in SceneRegistry.RootObjects())
                        foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>())
                        {
                            if (!OnScreen(b) || Alpha(b) <= 0f) continue;
                            string text = b is Text t ? t.text : b is TMP_Text tmp ? tmp.text : null;
                            // Newlines are escaped so that each entry stays on one output line.
                            if (text != null) Console.WriteLine("text  " + PathOf(b.transform) + ": \"" + text.Replace("\n", "\\n") + "\"");
                            if (b is Button) Console.WriteLine("button " + PathOf(b.transform));
                            if (b is Image image && image.fillAmount < 1f) Console.WriteLine("image " + PathOf(b.transform) + ": filled " + image.fillAmount.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
                            if (b is Image icon && icon.sprite != null && icon.fillAmount == 1f) Console.WriteLine("image " + PathOf(b.transform) + ": " + icon.sprite.name);
                        }
                    // With no Player-tagged object, no EquipmentUtility or a null Shown, the
                    // pattern fails and no slot lines are printed; slots whose value is null are
                    // skipped.
                    if (GameObject.FindGameObjectWithTag("Player")?.GetComponent<yaga.code.game.behaviours.EquipmentUtility>()?.Shown is { } slots)
                        foreach (var slot in slots) if (slot.Value != null) Console.WriteLine("slot " + slot.Key + ": " + slot.Value.name);
                    Transform inGameCamera = GameObject.FindGameObjectWithTag("InGameCamera")?.transform;
                    // The offset is the world position minus the local position, with z dropped by
                    // the cast.
                    if (inGameCamera != null) Console.WriteLine("camera " + PathOf(inGameCamera) + ": offset " + (Vector2)(inGameCamera.position - inGameCamera.localPosition));
                    // DefaultIfEmpty makes the value 0.00 when nothing was drawn, instead of Max
                    // throwing on an empty sequence.
                    Console.WriteLine("fade: alpha " + GUI.Drawn.Select(d => d.color.a).DefaultIfEmpty(0f).Max().ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Button button = GameObject.Find(words[1])?.GetComponent<Button>();
                    // The click runs only for a button that is on screen and interactable;
                    // otherwise an error line is printed.
                    if (button != null && OnScreen(button) && button.IsInteractable()) button.onClick.Invoke();
                    else Console.WriteLine("error: no interactable button at " + words[1]);
                    break;
                case "press":
                    Rewired.ReInput.Press(words[1]);
                    break;
                case "release":
                    Rewired.ReInput.Release(words[1]);
                    break;
                case "axis":
                    // The last space separates the axis name from its value, so names may contain
                    // spaces: "Move Horizontal 0.5" gives "Move Horizontal" and 0.5.
                    int cut = words[1].LastIndexOf(' ');
                    Rewired.ReInput.SetAxis(words[1].Substring(0, cut), float.Parse(words[1].Substring(cut + 1), System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "mouse":
                    string[] xy = words[1].Split(' ');
                    // "mouse 120 40" places the pointer at (120, 40, 0); invariant culture makes
                    // "." the decimal separator.
                    Input.mousePosition = new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0f);
                    break;
                case "quit":
                    return 0;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
            // A quit raised by any command ends the run here, even before the input runs out.
            if (quitRequested)
            {
                Console.WriteLine("quit requested");
                return 0;
            }
        }
        return 0;
    }

    /// <summary>What the renderer shows: an active, enabled UI component whose canvas is active and enabled, not scaled to nothing.</summary>
    static bool OnScreen(Behaviour b) => b.isActiveAndEnabled && b.GetComponentInParent<Canvas>() is Canvas canvas && canvas.isActiveAndEnabled && b.transform.lossyScale != Vector3.zero;

    /// <summary>The alpha it is drawn with: a graphic's own, times that of the canvas groups above it.</summary>
    static float Alpha(Behaviour b)
    {
        // Graphics start from their rendered alpha; other behaviours start at 1.
        float alpha = b is Graphic g ? g.renderedAlpha : 1f;
        // Each enabled CanvasGroup on the object or any ancestor multiplies the value, so alpha
        // 0.8 under a group at 0.5 gives 0.4.
        for (Transform t = b.transform; t != null; t = t.parent)
            if (t.GetComponent<CanvasGroup>() is CanvasGroup group && group.enabled) alpha *= group.alpha;
        return alpha;
    }

    /// <summary>
    /// Names are joined from the root down, for example "Canvas/Menu/Play".
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
