// Unity's part, as the start plays it: loads scene 0, then turns typed actions into clicks, typing, file picks
// and mouse presses. Time passes only with `wait` and `mouse`, at 60 frames a second.
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SimpleFileBrowser;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

public class Host
{
    public Host()
    {
        Engine.Start(Scenes.ByBuildIndex);
    }

    // Plays one action; returns what it prints.
    public string Do(string line)
    {
        string[] words = line.Trim().Split(' ', 2);
        string rest = words.Length > 1 ? words[1] : "";
        Match mouse = Regex.Match(rest, @"^(.+?) ([01])(?: ([A-Za-z]+))?(?: ([\d.]+))?$");
        switch (words[0])
        {
            case "click" when Find(rest)?.GetComponent<Button>() is Button button:
                button.onClick.Invoke();
                return "";
            case "type" when UnityEngine.Object.FindObjectOfType<TMP_InputField>() is TMP_InputField field:
                field.text = rest;
                field.onSubmit.Invoke(rest);
                return "";
            case "pick" or "cancel":
                return FileBrowser.Answer(words[0] == "pick" ? rest : null) ? "" : $"the file browser does not take: {line}\n";
            case "mouse" when mouse.Success && Find(mouse.Groups[1].Value) is GameObject target:
                int mouseButton = int.Parse(mouse.Groups[2].Value);
                if (mouse.Groups[3].Success)
                    Input.keysHeld.Add(Enum.Parse<KeyCode>(mouse.Groups[3].Value));
                Input.pointerOver = target;
                Input.mouseHeld[mouseButton] = true;
                Wait(mouse.Groups[4].Success ? float.Parse(mouse.Groups[4].Value) : 0f);
                Input.mouseHeld[mouseButton] = false;
                Wait(0f);
                Input.pointerOver = null;
                Input.keysHeld.Clear();
                return "";
            case "wait" when float.TryParse(rest, out float seconds):
                Wait(seconds);
                return "";
            case "show":
                return Show();
            default:
                return $"unknown action or name: {line}\n";
        }
    }

    // Each active object: name, position and rotation (children indented under theirs), and what it shows.
    public string Show()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject gameObject in GameObject.all.Where(o => o.activeInHierarchy))
        {
            screen.Append(gameObject.parent == null ? $"{gameObject.name} at {gameObject.transform.position} rotation {gameObject.transform.rotation}" : $"  {gameObject.name}");
            foreach (Component component in gameObject.components)
            {
                screen.Append(component switch
                {
                    TMP_Text text => $" text \"{text.text}\"",
                    TMP_InputField field => $" field \"{field.text}\"",
                    RawImage image => $" texture {image.texture?.name}",
                    SpriteRenderer sprite => $" color {sprite.color}",
                    SortingGroup sorting => $" order {sorting.sortingOrder}",
                    Animator animator => $" animator {animator.state}",
                    _ => ""
                });
            }
            screen.AppendLine();
        }
        return screen.ToString();
    }

    // An active object by its name or by the text it shows, as a card shows its card name.
    private static GameObject Find(string name)
    {
        return GameObject.all.FirstOrDefault(o => o.activeInHierarchy && (o.name == name || o.GetComponent<TMP_Text>()?.text == name));
    }

    // At least one frame.
    private static void Wait(float seconds)
    {
        for (int frame = 0; frame < Math.Max(1, (int)Math.Round(seconds * 60f)); frame++)
            Engine.Frame();
    }
}
