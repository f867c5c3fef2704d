using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace ZALNOLOR.Host
{
    // Plays Unity's part: loads MainScene, runs the player loop and reads one command a line from standard input.
    //   frames N                 advance N frames (0.02 s of game time each)
    //   tap PATH METHOD [ARG]    what a scene's button does: call that public method of the component at PATH
    //                            (unless the handler's button, field <Name> of On<Name>Click, is hidden or greyed;
    //                            a path step NAME#N: the N-th active child of that name)
    //   set PATH TEXT            type TEXT into the InputField at PATH
    //   screen                   print every active Text with its object path (NAME#N from the second like-named on)
    //   pause | resume | quit    OnApplicationPause(true/false), OnApplicationQuit
    //   key KEY                  press a key (KeyCode, e.g. Escape: the phone's Back key) during the next frame
    public static class Program
    {
        public static void Main()
        {
            MainScene.Load();
            PlayerLoop.RunFrame();
            string line;
            while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
            {
                var words = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0 || words[0].StartsWith("#"))
                {
                    continue;
                }
                try
                {
                    Run(words);
                }
                catch (Exception e)
                {
                    Console.WriteLine("? " + (e.InnerException ?? e).Message);
                }
            }
        }

        private static void Run(string[] words)
        {
            switch (words[0])
            {
                case "frames":
                    for (int i = int.Parse(words[1]); i > 0 && !Application.QuitRequested; i--)
                    {
                        PlayerLoop.RunFrame();
                    }
                    break;
                case "tap":
                    Tap(words[1], words[2], words.Length > 3 ? words[3] : null);
                    PlayerLoop.RunFrame();
                    break;
                case "set":
                    Find(words[1]).GetComponent<InputField>().text = words.Length > 2 ? string.Join(" ", words.Skip(2)) : string.Empty;
                    break;
                case "screen":
                    foreach (var text in Screen())
                    {
                        Console.WriteLine(text);
                    }
                    break;
                case "pause":
                case "resume":
                    PlayerLoop.SendToAll("OnApplicationPause", words[0] == "pause");
                    break;
                case "quit":
                    Application.Quit();
                    break;
                case "key":
                    Input.SetKeyDownForNextFrame((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                    PlayerLoop.RunFrame();
                    break;
                default:
                    Console.WriteLine("? unknown command " + words[0]);
                    break;
            }
        }

        public static void Tap(string path, string methodName, string argument)
        {
            var gameObject = Find(path);
            foreach (var component in gameObject.GetComponentsInChildren<MonoBehaviour>(true).Where(x => x.gameObject == gameObject))
            {
                var method = component.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                if (method != null)
                {
                    // A hidden or greyed button (the view's Button field that the handler On<Name>Click belongs to) takes no press.
                    var buttonField = component.GetType().GetField(Regex.Replace(methodName, "^On(.+)Click$", "$1"), BindingFlags.Public | BindingFlags.Instance);
                    var button = buttonField != null ? buttonField.GetValue(component) as Button : null;
                    if (button != null && (!button.interactable || !button.gameObject.activeInHierarchy))
                    {
                        Console.WriteLine("- " + buttonField.Name + " is not shown or not interactable");
                        return;
                    }
                    var parameters = method.GetParameters();
                    // an optional parameter left out (e.g. ViewManager.ShowRateUs's callback) takes its default
                    method.Invoke(component, parameters.Length == 0 ? null
                        : argument == null && parameters[0].HasDefaultValue ? new[] { parameters[0].DefaultValue }
                        : new[] { TypeDescriptor.GetConverter(parameters[0].ParameterType).ConvertFromInvariantString(argument ?? string.Empty) });
                    return;
                }
            }
            throw new ArgumentException("no public method " + methodName + " at " + path);
        }

        // An active object by its path from a root, e.g. ViewManager/HUDView; a step NAME#N is the N-th active child
        // of that name (copies of a prefab share one name), NAME alone the first.
        public static GameObject Find(string path)
        {
            var steps = path.Split('/');
            var gameObject = GameObject.Find("/" + steps[0]);
            for (int i = 1; i < steps.Length && gameObject != null; i++)
            {
                var step = steps[i].Split('#');
                gameObject = LikeNamed(gameObject.transform, step[0]).ElementAtOrDefault(step.Length > 1 ? int.Parse(step[1]) - 1 : 0);
            }
            if (gameObject == null)
            {
                throw new ArgumentException("nothing active at " + path);
            }
            return gameObject;
        }

        // The stand-in's screen: "path: text" for every active Text that shows something.
        public static IEnumerable<string> Screen()
        {
            return UnityEngine.Object.FindObjectsOfType(typeof(Text)).Cast<Text>()
                .Where(x => x.enabled && !string.IsNullOrEmpty(x.text))
                .Select(x => PathOf(x.transform) + ": " + x.text);
        }

        // The second and later of like-named objects get their #N.
        private static string PathOf(Transform transform)
        {
            if (transform.parent == null)
            {
                return transform.name;
            }
            int n = LikeNamed(transform.parent, transform.name).IndexOf(transform.gameObject) + 1;
            return PathOf(transform.parent) + "/" + transform.name + (n > 1 ? "#" + n : string.Empty);
        }

        private static List<GameObject> LikeNamed(Transform parent, string name)
        {
            return parent.Cast<Transform>().Where(x => x.name == name && x.gameObject.activeInHierarchy).Select(x => x.gameObject).ToList();
        }
    }
}
