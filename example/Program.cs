using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part: loads "Main Menu", then turns each line read into a button click, a game
// event or a key press, runs one frame (and the first frame of a scene it loads) and prints the
// screen.
Scenes.Open("Main Menu");
Show();
string line;
while (!Engine.QuitCalled && (line = Console.ReadLine()) != null)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) { continue; }
    if (words[0] == "wait") { Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); }
    else if (words[0] == "esc") { Engine.Press(KeyCode.Escape); }
    else { Call(words[0], words.Skip(1).ToArray()); }
    do { Engine.Frame(); } while (Engine.Loaded);
    Show();
}

// The public method of that name of the first active behaviour that has one, else a public field.
static void Call(string name, string[] args)
{
    foreach (MonoBehaviour behaviour in Engine.Behaviours)
    {
        MethodInfo method = behaviour.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
        if (method != null)
        {
            method.Invoke(behaviour, method.GetParameters().Select((p, i) => Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray());
            return;
        }
    }
    foreach (MonoBehaviour behaviour in Engine.Behaviours)
    {
        FieldInfo field = behaviour.GetType().GetField(name);
        if (field != null)
        {
            field.SetValue(behaviour, Convert.ChangeType(args[0], field.FieldType, CultureInfo.InvariantCulture));
            return;
        }
    }
    Console.WriteLine("no active behaviour has " + name);
}

// The scene, the active objects under the Canvas, and the text of each active Text.
static void Show()
{
    var active = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
    var onCanvas = active.Where(o => o.GetComponent<Text>() == null && o.name != "Canvas" && UnderCanvas(o.transform));
    Console.WriteLine("[" + Engine.Scenes[Application.loadedLevel].name + "]" + (Time.timeScale == 0 ? " (time stopped)" : "") + " " + string.Join(" ", onCanvas.Select(o => o.name)));
    var texts = active.Select(o => o.GetComponent<Text>()).Where(t => t != null).Select(t => t.gameObject.name + ": " + t.text.Replace("\n", " "));
    if (texts.Any()) { Console.WriteLine("    " + string.Join(" | ", texts)); }
}

static bool UnderCanvas(Transform transform) => transform != null && (transform.gameObject.name == "Canvas" || UnderCanvas(transform.parent));
