/*
 * Runs the game from the console: it checks the scene and level arguments, stores the level and
 * mode in GameConstantLocal, loads the scene through Scenes, then passes each input line to
 * Command until the input ends. Command turns words into engine actions: a button click by
 * reflection, a one-frame touch, frames of waiting, trigger contacts between the bus and a stop or
 * the car, or a printout of the active object tree. The touching list carries contacts from one
 * command to the next and is pruned before each one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// The start: does the host's part that Unity would. It loads a scene, then reads a player's
    /// input as typed commands, one a line, until the input ends.
    /// Usage: dotnet run --project play -- [scene] [level] [mode]
    /// </summary>
    public static class Program
    {
        const string help = "commands: click METHOD, touch DX, enter, exit, bump, wait SECONDS, show";
        /// <summary>
        /// Colliders the bus has entered and not yet exited. The enter command skips these, and
        /// exit sends OnTriggerExit for each and then empties the list.
        /// </summary>
        static readonly List<Collider> touching = new List<Collider>();

        public static int Main(string[] args)
        {
            // Set before any parsing or printing, so that int.TryParse of the level and the float
            // concatenations in Describe and ColorName use '.' whatever the machine's locale is.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string scene = args.Length > 0 ? args[0] : "VehicleSelection";
            int level = GameConstantLocal.LevelId;
            // && binds tighter than ||, so this rejects an unknown scene name, or a level argument
            // that is not an integer, such as "3a".
            if (Array.IndexOf(Scenes.buildOrder, scene) < 0 || args.Length > 1 && !int.TryParse(args[1], out level))
            {
                Console.WriteLine("usage: [scene] [level] [mode]; scenes: " + string.Join(", ", Scenes.buildOrder));
                return 1;
            }
            // The level selection, which is not part of this project, would leave these set.
            GameConstantLocal.LevelId = level;
            if (args.Length > 2) GameConstantLocal.gameMode = args[2];
            // Load refuses only GamePlay and Game Over with an unowned bus, so the message reads
            // BusSelected again itself.
            if (!Scenes.Load(scene))
            {
                Console.WriteLine("bus " + PlayerPrefs.GetInt("BusSelected") + " is locked: buy it or pick an owned one in VehicleSelection");
                return 1;
            }
            string line;
            // ReadLine gives null when the input ends, for example at the end of a piped file, and
            // the session then returns 0.
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    Command(line, Console.Out);
                }
                catch (Exception e)
                {
                    // A command that throws is reported and the loop goes on; exceptions inside
                    // scripts are already caught and printed by Engine.Send.
                    Console.WriteLine("'" + line.Trim() + "' failed: " + e.Message);
                }
            }
            return 0;
        }

        /// <summary>Carries out one command of a player's input.</summary>
        public static void Command(string line, TextWriter output)
        {
            // Splits into at most two pieces, so "touch -12.5" gives the command touch and the
            // argument -12.5; a blank line gives the command "", which matches no branch and
            // prints nothing.
            string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string command = words.Length > 0 ? words[0] : "";
            string argument = words.Length > 1 ? words[1].Trim() : "";
            float number;
            // Parsed up front for touch and wait; touch or wait with a non-number falls through to
            // the unknown-command message.
            bool isNumber = float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            // Drops colliders that are now inactive or that Engine.Load has cleared with an old
            // scene, so that a finished stop leaves no stale entry to block enter or receive a
            // late OnTriggerExit.
            touching.RemoveAll(c => !c.gameObject.activeInHierarchy || !Engine.objects.Contains(c.gameObject));
            BusColliderController bus = UnityEngine.Object.FindObjectOfType<BusColliderController>();
            if (command == "click" && argument != "")
                Click(argument, output);
            else if (command == "touch" && isNumber)
            {
                // The touch lasts exactly one frame and is then cleared; "touch 30" gives a
                // deltaPosition of (30, 0).
                Input.touches = new[] { new Touch { phase = TouchPhase.Moved, deltaPosition = new Vector2(number, 0) } };
                Engine.Frame();
                Input.touches = new Touch[0];
            }
            else if (command == "wait" && isNumber)
                Engine.Run(number);
            else if (command == "show")
                Show(output);
            else if ((command == "enter" || command == "exit" || command == "bump") && bus == null)
                output.WriteLine("there is no bus in this scene");
            else if (command == "enter")
            {
                Transform triggers = FindTriggers();
                // With Trigger1 and Trigger2, the first enter touches Trigger1, the second touches
                // Trigger2, and a third finds none.
                Collider next = Enumerable.Range(0, triggers.childCount).Select(i => triggers.GetChild(i).GetComponent<Collider>())
                    .FirstOrDefault(c => !touching.Contains(c));
                if (next == null)
                    output.WriteLine("the bus already touches both triggers of this stop");
                else
                    Touch(bus.gameObject, next);
            }
            else if (command == "bump")
                Touch(bus.gameObject, GameObject.Find("Car").GetComponent<Collider>());
            else if (command == "exit")
            {
                // After the exits are sent and the list is cleared, one frame lets Update react.
                foreach (Collider col in touching.ToList())
                    Engine.Trigger(bus.gameObject, col, false);
                touching.Clear();
                Engine.Frame();
            }
            else if (command != "")
                output.WriteLine("unknown command '" + line.Trim() + "'; " + help);
        }

        /// <summary>The trigger colliders of the current stop: child 3 of TargetObjectives.Objective().</summary>
        static Transform FindTriggers()
        {
            // Scenes gives each stop the children Passengers 0, StopCam 1, Marker 2 and Triggers
            // 3, so index 3 is the group of two trigger colliders.
            return UnityEngine.Object.FindObjectOfType<TargetObjectives>().Objective().GetChild(3);
        }

        /// <summary>
        /// Records the collider before sending OnTriggerEnter, then runs one frame so that Update
        /// and coroutines see the contact.
        /// </summary>
        static void Touch(GameObject bus, Collider col)
        {
            touching.Add(col);
            Engine.Trigger(bus, col, true);
            Engine.Frame();
        }

        /// <summary>As a UI button's OnClick: the public method of the scene's script that has it.</summary>
        static void Click(string method, TextWriter output)
        {
            // Namespace == null keeps the game's own scripts and leaves out the Play, EVP, SWS and
            // UnityEngine classes. The method must be public, take no parameters and be declared
            // on the script's own class, and the first active match in AddComponent order wins.
            MonoBehaviour script = Engine.behaviours.FirstOrDefault(b => b.GetType().Namespace == null && b.gameObject.activeInHierarchy
                && b.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes) != null);
            if (script == null)
            {
                output.WriteLine("no script in scene " + SceneManager.GetActiveScene().name + " has a button method " + method);
                return;
            }
            // The frame lets any LoadScene the method asked for take effect, since a pending scene
            // is loaded at the end of Frame.
            Engine.Send(script, method);
            Engine.Frame();
        }

        static void Show(TextWriter output)
        {
            Scene scene = SceneManager.GetActiveScene();
            output.WriteLine("scene " + scene.name + " (build index " + scene.buildIndex + ")");
            foreach (GameObject obj in Engine.objects.Where(o => o.transform.parent == null))
                Show(obj, 1, output);
        }

        static void Show(GameObject obj, int depth, TextWriter output)
        {
            if (!obj.activeSelf)
                return;
            // Two spaces per level, with roots at depth 1; each description goes in brackets and
            // null ones are dropped, so an unrotated object shows no Transform entry.
            output.WriteLine(new string(' ', 2 * depth) + obj.name
                + string.Concat(obj.components.Select(Describe).Where(s => s != null).Select(s => " [" + s + "]")));
            for (int i = 0; i < obj.transform.childCount; i++)
                Show(obj.transform.GetChild(i).gameObject, depth + 1, output);
        }

        static string Describe(Component component)
        {
            // Cases are tried from the top, so Text, Image, Camera, Animator, AudioSource and the
            // EVP scripts must stay above the general Behaviour case they derive from, or they
            // would print only their type name.
            switch (component)
            {
                case Transform t:
                    Vector3 r = t.eulerAngles;
                    // An unrotated Transform gives null; otherwise each angle gets at most one
                    // decimal, so 45.67 prints as 45.7.
                    return r.x == 0 && r.y == 0 && r.z == 0 ? null : "rotation " + r.x.ToString("0.#") + " " + r.y.ToString("0.#") + " " + r.z.ToString("0.#");
                case Text t:
                    return "Text \"" + t.text + "\" " + ColorName(t.color);
                case Image i:
                    return "Image fill " + i.fillAmount.ToString("0.##");
                case Camera c:
                    return c.enabled ? "Camera enabled" : "Camera";
                case Animator a:
                    return "Animator" + string.Concat(a.bools.Select(p => " " + p.Key + "=" + p.Value)) + string.Concat(a.triggers.Select(t => " " + t + "(trigger)"));
                case Rigidbody b:
                    return b.isKinematic ? "Rigidbody kinematic" : "Rigidbody";
                case EVP.VehicleController v:
                    return "VehicleController throttle " + v.throttleInput + " brake " + v.brakeInput + " maxBrakeForce " + v.maxBrakeForce;
                case EVP.VehicleAudio a:
                    return "VehicleAudio " + (a.enabled ? "enabled" : "disabled") + ", engine sound " + (a.engineSound ? "on" : "off");
                case AudioSource s:
                    return "AudioSource " + (s.isPlaying ? "playing" : "stopped");
                case SWS.splineMove m:
                    return m.moving ? "splineMove moving" + (m.pathContainer ? " along " + m.pathContainer.name : "") : "splineMove";
                case Collider c:
                    return "Collider " + c.tag;
                case Behaviour b:
                    return b.GetType().Name + (b.enabled ? "" : " disabled");
                default:
                    return component.GetType().Name;
            }
        }

        static string ColorName(Color c)
        {
            // Only exact components match and alpha is ignored; (1, 0.5, 0) prints as rgb(1, 0.5,
            // 0).
            if (c.r == 1 && c.g == 0 && c.b == 0) return "red";
            if (c.r == 0 && c.g == 1 && c.b == 0) return "green";
            if (c.r == 1 && c.g == 1 && c.b == 1) return "white";
            return "rgb(" + c.r + ", " + c.g + ", " + c.b + ")";
        }
    }
}
