using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The player's commands: presses, slides and touches as Unity's input and event system would give them, waits,
/// and `show`, which prints what a player could see.
/// </summary>
public class Commands
{
    /// <summary>Real seconds of frames run after every command.</summary>
    private const float Moment = 0.6f;

    public void Run(string line)
    {
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        Console.WriteLine("> " + string.Join(" ", words));
        try
        {
            switch (words[0])
            {
                case "click" when words.Length == 2:
                    Press(words[1], 0);
                    break;
                case "hold" when words.Length == 3:
                    Press(words[1], Number(words[2]));
                    break;
                case "slide" when words.Length == 3:
                    Slide(words[1], Number(words[2]));
                    break;
                case "tap" when words.Length == 1 || words.Length == 3:
                    Vector2 place = words.Length == 3 ? new Vector2(Number(words[1]), Number(words[2])) : new Vector2(540, 960);
                    Host.Touches.Add(new Touch { position = place, phase = TouchPhase.Began });
                    Host.RunFrame();
                    break;
                case "wait" when words.Length == 2:
                    Host.Run(Number(words[1]));
                    break;
                case "show" when words.Length == 1:
                    Show();
                    break;
                case "quit" when words.Length == 1:
                    Application.Quit();
                    return;
                default:
                    Console.WriteLine("unknown command: " + string.Join(" ", words));
                    return;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("exception: " + e.GetType().Name + ": " + e.Message);
        }
        Host.Run(Moment);
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Pointer down, frames for `seconds` when held, pointer up, then the click that Unity gives on a release over
    /// a button that still takes it.
    /// </summary>
    private void Press(string path, float seconds)
    {
        Button button = Find<Button>(path);
        if (button == null)
        {
            return;
        }
        var pointer = new PointerEventData();
        foreach (var handler in button.GetComponents<IPointerDownHandler>())
        {
            handler.OnPointerDown(pointer);
        }
        if (seconds > 0)
        {
            Host.Run(seconds);
        }
        foreach (var handler in button.GetComponents<IPointerUpHandler>())
        {
            handler.OnPointerUp(pointer);
        }
        if (Refusal(button) == null)
        {
            button.onClick.Invoke();
        }
    }

    private void Slide(string path, float value)
    {
        Slider slider = Find<Slider>(path);
        if (slider != null)
        {
            slider.value = value;
        }
    }

    /// <summary>
    /// The control at the end of the path that a player can use, else the first match (refused with a line).
    /// </summary>
    private T Find<T>(string path) where T : Selectable
    {
        var matches = Walk().Where(o => Path(o) == path || Path(o).EndsWith("/" + path)).ToList();
        if (matches.Count == 0)
        {
            Console.WriteLine("no object: " + path);
            return null;
        }
        var controls = matches.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
        if (controls.Count == 0)
        {
            Console.WriteLine("not a " + typeof(T).Name.ToLowerInvariant() + ": " + Path(matches[0]));
            return null;
        }
        T control = controls.FirstOrDefault(c => Refusal(c) == null);
        if (control == null)
        {
            Console.WriteLine("refused: " + Path(controls[0].gameObject) + " (" + Refusal(controls[0]) + ")");
        }
        return control;
    }

    /// <summary>
    /// Why Unity's event system would not hand the press to this control, or null when it would.
    /// </summary>
    private static string Refusal(Selectable control)
    {
        if (!control.gameObject.activeInHierarchy)
        {
            return "not active";
        }
        for (Transform t = control.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.blocksRaycasts)
            {
                return t.name + " takes no input";
            }
            // A panel drawn later (a later sibling) that takes input covers the whole screen.
            if (t.GetComponent<UIBase>() != null && t.parent != null)
            {
                for (int i = Index(t) + 1; i < t.parent.childCount; i++)
                {
                    Transform above = t.parent.GetChild(i);
                    var cover = above.GetComponent<UIBase>();
                    if (cover != null && above.gameObject.activeInHierarchy && cover.CanvasGroup.blocksRaycasts)
                    {
                        return "covered by " + above.name;
                    }
                }
            }
        }
        return control.IsInteractable() ? null : "not interactable";
    }

    private static int Index(Transform child)
    {
        for (int i = 0; i < child.parent.childCount; i++)
        {
            if (child.parent.GetChild(i) == child)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Prints `path: text` for every text a player could see (active, not empty, in no closed panel and under no
    /// group at alpha 0), with the buttons (and why one would refuse a press), slider values, filled bars and the
    /// radar's corners.
    /// </summary>
    private void Show()
    {
        foreach (GameObject o in Walk().Where(Visible))
        {
            string path = Path(o);
            if (o.GetComponent<Text>() is Text text && !string.IsNullOrEmpty(text.text))
            {
                Console.WriteLine(path + ": " + text.text.Replace("\n", " "));
            }
            if (o.GetComponent<Slider>() is Slider slider)
            {
                Console.WriteLine(path + ": " + Format(slider.value));
            }
            if (o.GetComponent<Image>() is Image image && Scenes.Gauges.Contains(image))
            {
                Console.WriteLine(path + ": fill " + Format(image.fillAmount));
            }
            if (o.GetComponent<Radar>() is Radar radar && radar.Mesh != null)
            {
                var corners = new List<string>();
                for (int i = 1; i < radar.Mesh.currentVertCount; i++)
                {
                    UIVertex vertex = default;
                    radar.Mesh.PopulateUIVertex(ref vertex, i);
                    corners.Add(Format(vertex.position.x) + "," + Format(vertex.position.y));
                }
                Console.WriteLine(path + ": corners " + string.Join(" ", corners));
            }
            if (o.GetComponent<Button>() is Button button)
            {
                Console.WriteLine(path + ": button" + (Refusal(button) is string refusal ? " (" + refusal + ")" : ""));
            }
        }
    }

    private static bool Visible(GameObject o)
    {
        if (!o.activeInHierarchy)
        {
            return false;
        }
        for (Transform t = o.transform; t != null; t = t.parent)
        {
            if (t.GetComponent<CanvasGroup>() is CanvasGroup group && group.alpha <= 0)
            {
                return false;
            }
            if (t.GetComponent<UIBase>() is UIBase panel && !panel.IsShowing)
            {
                return false;
            }
        }
        return true;
    }

    private static string Format(float value)
    {
        return Math.Round(value, 2).ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>Live scene objects in hierarchy order.</summary>
    private static IEnumerable<GameObject> Walk()
    {
        return Host.AllObjects.Where(o => o.transform.parent == null).SelectMany(o => Tree(o.transform));
    }

    private static IEnumerable<GameObject> Tree(Transform t)
    {
        yield return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            foreach (GameObject o in Tree(t.GetChild(i)))
            {
                yield return o;
            }
        }
    }

    private static string Path(GameObject o)
    {
        return o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;
    }
}
