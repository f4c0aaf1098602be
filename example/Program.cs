using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using BrareNix;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.VFX;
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
        private static int _sceneLoads;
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

            if (!Engine.QuitRequested)
            {
                Engine.Shutdown();
                Report();
            }
            else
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
                    var component = Find(words[1]).GetComponents<MonoBehaviour>().FirstOrDefault(c => c.GetType().GetMethod(words[2]) != null) ??
                                    throw new ArgumentException($"{words[1]} has no method {words[2]}");
                    var method = component.GetType().GetMethod(words[2]);
                    var numbers = words.Skip(3).Select(Number).ToList();
                    var arguments = method.GetParameters().Select(p => Argument(p.ParameterType, numbers)).ToArray();
                    var result = method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                    if (method.ReturnType != typeof(void))
                    {
                        Console.WriteLine("returned " + result switch
                        {
                            Component part when part => $"{part.name} at {part.transform.position}",
                            GameObject go when go => $"{go.name} at {go.transform.position}",
                            null or Object => "nothing",
                            _ => result.ToString()
                        });
                    }

                    break;
                case "select":
                    var eventSystem = EventSystem.current;
                    var data = words.Length > 2
                        ? new AxisEventData(eventSystem) { moveDir = Enum.Parse<MoveDirection>(words[2]) }
                        : new BaseEventData(eventSystem);
                    eventSystem.SetSelectedGameObject(Find(words[1]), data);
                    break;
                case "wait":
                    var clock = System.Diagnostics.Stopwatch.StartNew();
                    for (var t = 0f; t < Number(words[1]) && !Engine.QuitRequested; t += Engine.FrameTime)
                    {
                        Engine.Step();
                        var ahead = t + Engine.FrameTime - clock.Elapsed.TotalSeconds;
                        if (ahead > 0)
                        {
                            Thread.Sleep(TimeSpan.FromSeconds(ahead));
                        }
                    }

                    return;
                case "state":
                    PrintState();
                    return;
                case "show":
                    Show(words[1]);
                    return;
                default:
                    throw new ArgumentException("unknown command");
            }

            Engine.Step();
        }

        private static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

        /// <summary>
        /// The next numbers as a parameter of the given type: three make a Vector3.
        /// </summary>
        private static object Argument(Type type, System.Collections.Generic.List<float> numbers)
        {
            var count = type == typeof(Vector3) ? 3 : 1;
            if (numbers.Count < count)
            {
                throw new ArgumentException($"not enough numbers for a {type.Name}");
            }

            var taken = numbers.Take(count).ToList();
            numbers.RemoveRange(0, count);
            return count == 3 ? new Vector3(taken[0], taken[1], taken[2]) : Convert.ChangeType(taken[0], type);
        }

        private static GameObject Find(string name) =>
            Object.FindObjectsOfType<Transform>().FirstOrDefault(t => t.name == name)?.gameObject ??
            throw new ArgumentException($"no active object named {name}");

        /// <summary>
        /// Prints each scene load, sound and label change as it happens.
        /// </summary>
        private static void Report()
        {
            if (Engine.SceneLoads != _sceneLoads)
            {
                _sceneLoads = Engine.SceneLoads;
                Console.WriteLine("scene " + Engine.ActiveScene);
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
            var display = Screen.currentResolution;
            Console.WriteLine($"display {display.width} x {display.height}, fullscreen {Screen.fullScreen}, quality level {QualitySettings.GetQualityLevel()}");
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

        /// <summary>
        /// Prints each object of that name (templates aside): whether it is shown, its pose, and
        /// what its visible parts hold.
        /// </summary>
        private static void Show(string name)
        {
            var found = Object.FindObjectsOfType<Transform>(true).Where(t => t.name == name && t.root.name != "Prefabs").ToList();
            if (found.Count == 0)
            {
                throw new ArgumentException($"no object named {name}");
            }

            foreach (var shown in found)
            {
                Console.WriteLine($"{name}: {(shown.gameObject.activeInHierarchy ? "shown" : "hidden")} at {shown.position}, " +
                                  $"rotation {shown.eulerAngles}, scale {shown.lossyScale}");
                foreach (var part in shown.gameObject.GetComponents<Component>())
                {
                    var seen = part switch
                    {
                        Image image => $"image: sprite {(image.sprite ? image.sprite.name : "none")}, colour {image.color}, fill {image.fillAmount:0.###}",
                        Renderer renderer => $"material: {renderer.material}",
                        VisualEffect effect => "effect: " + string.Join(", ",
                            effect.floatNames.Zip(effect.floatValues, (n, v) => $"{n} {v:0.###}")
                                .Concat(effect.vectorNames.Zip(effect.vectorValues, (n, v) => $"{n} {v}"))),
                        TMP_Text text => $"text: {text.text}",
                        _ => null
                    };
                    if (seen != null)
                    {
                        Console.WriteLine("  " + seen);
                    }
                }
            }
        }

        private static string Scores(ScoringMatch match) =>
            string.Join(", ", match.Scores.Select(s => $"P{s.Key + 1} {s.Value}"));
    }
}
