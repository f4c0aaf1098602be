using System;
using System.Globalization;
using System.Linq;
using BrareNix;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Utility.Scoring;
using YeetDrinkDown;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// Plays the engine's part: builds the scenes, runs the frames and takes a player's typed
    /// commands from standard input, printing what a player would see and hear.
    /// </summary>
    public static class Program
    {
        private static string _scene = "";
        private static int _sounds;
        private static readonly System.Collections.Generic.Dictionary<TMP_Text, string> Texts = new();

        public static void Main()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Engine.FrameEnded += Report;
            Scenes.Start();
            Engine.Step();
            Engine.Step();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                {
                    continue;
                }

                try
                {
                    Run(words);
                }
                catch (Exception e) when (e is not OutOfMemoryException)
                {
                    Console.WriteLine($"cannot do '{line.Trim()}': {e.Message}");
                }
            }

            if (Engine.QuitRequested)
            {
                Console.WriteLine("quit");
            }
        }

        private static void Run(string[] words)
        {
            switch (words[0])
            {
                case "press":
                    ReInput.players.GetPlayer(int.Parse(words[1])).PressButton(words[2]);
                    break;
                case "axis":
                    ReInput.players.GetPlayer(int.Parse(words[1])).SetAxis(words[2], Number(words[3]));
                    return;
                case "key":
                    Input.PressKey(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "click":
                    Find(words[1]).GetComponent<Button>().onClick.Invoke();
                    break;
                case "call":
                    var target = Find(words[1]);
                    var component = target.GetComponents<MonoBehaviour>().First(c => c.GetType().GetMethod(words[2]) != null);
                    var method = component.GetType().GetMethod(words[2]);
                    var arguments = words.Length > 3
                        ? new[] { Convert.ChangeType(Number(words[3]), method.GetParameters()[0].ParameterType) }
                        : null;
                    method.Invoke(component, arguments);
                    break;
                case "select":
                    var eventSystem = EventSystem.current;
                    var data = words.Length > 2
                        ? new AxisEventData(eventSystem) { moveDir = Enum.Parse<MoveDirection>(words[2]) }
                        : new BaseEventData(eventSystem);
                    eventSystem.SetSelectedGameObject(Find(words[1]), data);
                    break;
                case "wait":
                    for (var t = 0f; t < Number(words[1]) && !Engine.QuitRequested; t += Engine.FrameTime)
                    {
                        Engine.Step();
                    }

                    return;
                case "state":
                    PrintState();
                    return;
                default:
                    throw new ArgumentException("unknown command");
            }

            Engine.Step();
        }

        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        private static GameObject Find(string name) =>
            Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject ??
            throw new ArgumentException($"no active object named {name}");

        /// <summary>
        /// Prints each scene load, sound and label change as it happens.
        /// </summary>
        private static void Report()
        {
            if (Engine.ActiveScene != _scene)
            {
                _scene = Engine.ActiveScene;
                Console.WriteLine("scene " + _scene);
            }

            for (; _sounds < AkSoundEngine.Log.Count; _sounds++)
            {
                Console.WriteLine("sound " + AkSoundEngine.Log[_sounds]);
            }

            foreach (var label in Object.FindObjectsOfType<TMP_Text>())
            {
                if (Texts.TryGetValue(label, out var old) ? old != label.text : label.text != "")
                {
                    Texts[label] = label.text;
                    Console.WriteLine($"text {label.name}: {label.text}");
                }
            }
        }

        private static void PrintState()
        {
            Console.WriteLine($"scene {Engine.ActiveScene}, time scale {Time.timeScale}");
            Console.WriteLine("totals " + Scores(ScoreManager.Instance.MainScore));
            Console.WriteLine("minigame " + Scores(ScoreManager.Instance.CurrentMiniGame));
            Console.WriteLine("selected " + (EventSystem.current?.currentSelectedGameObject?.name ?? "none"));
            foreach (var label in Object.FindObjectsOfType<TMP_Text>())
            {
                Console.WriteLine($"label {label.name}: {label.text}");
            }

            var things = Object.FindObjectsOfType<BrareNixPlayerController>().Select(c => c.gameObject)
                .Concat(Object.FindObjectsOfType<YeetDrinkDownPlayerController>().Select(c => c.gameObject))
                .Concat(Object.FindObjectsOfType<Utility.Interaction.FoodInteractable>().Select(c => c.gameObject))
                .Concat(Object.FindObjectsOfType<Chair>().Where(c => !c.IsPickedUp()).Select(c => c.gameObject))
                .Concat(Object.FindObjectsOfType<NPCTargets>().Select(c => c.gameObject))
                .Concat(Object.FindObjectsOfType<YeetDrinkDownProjectile>().Select(c => c.gameObject))
                .Concat(Object.FindObjectsOfType<PowerupInteractable>().Select(c => c.gameObject));
            foreach (var thing in things)
            {
                Console.WriteLine($"{thing.name} at {thing.transform.position}");
            }
        }

        private static string Scores(ScoringMatch match) =>
            string.Join(", ", match.Scores.Select(s => $"P{s.Key + 1} {s.Value}"));
    }
}
