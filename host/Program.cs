// The host: starts the game as the Unity player does, runs the frames and turns typed commands
// into the player's taps, drags, keys and looks.
// Usage: Host [--data DIR] [SCRIPT]   (commands from SCRIPT, or standard input)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Assets.GameLogic.RoomInterfaces;

namespace Host
{
    /// <summary>
    /// Reads commands one line at a time, turns each into input or a query against the running
    /// game, and prints results and errors to standard output.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Matches names made of two whole numbers joined by a comma, such as "3,-2" or "-1,0".
        /// Print treats any object with such a name as a village tile.
        /// </summary>
        private static readonly Regex TileName = new Regex(@"^-?\d+,-?\d+$");

        public static int Main(string[] args)
        {
            // A `--data` with no value after it is not consumed here, so it falls to the else
            // branch and becomes the script path. Any later plain argument replaces an earlier
            // one.
            string data = "data";
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--data" && i + 1 < args.Length)
                {
                    data = args[++i];
                }
                else
                {
                    script = args[i];
                }
            }

            // Standard input is read only when no script path was given.
            TextReader input = script == null ? Console.In : new StreamReader(script);
            Setup.Start(data);
            // One frame runs before the first command, so even the first `look` sees the state
            // after the first frame.
            Engine.Frame();
            string line;
            // The loop ends on a quit request from the game (checked before each read), at end of
            // input, or on the `quit` command. Main returns 0 in every one of these cases.
            while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                // A failing command prints "error: " and its message, and the loop goes on to the
                // next line. QuitException is caught first, so `quit` is never reported as an
                // error.
                try
                {
                    Run(Split(line));
                }
                catch (QuitException)
                {
                    break;
                }
                catch (Exception e)
                {
                    Console.WriteLine("error: " + e.Message);
                }
            }
            return 0;
        }

        /// <summary>
        /// Carries `quit` out of Run to the loop in Main.
        /// </summary>
        private class QuitException : Exception
        {
        }

        // One command. Click and look take the rest of the line as PATH; type takes it as TEXT.
        private static void Run(List<string> words)
        {
            string cmd = words[0];
            // Split has already removed the quotes, so `click "Main Menu/Ok"` gives a rest of
            // "Main Menu/Ok". Unquoted runs of spaces come back as a single space.
            string rest = string.Join(" ", words.GetRange(1, words.Count - 1));
            switch (cmd)
            {
                case "quit":
                    throw new QuitException();
                case "wait":
                    Engine.Run(float.Parse(Arg(words, 1), CultureInfo.InvariantCulture));
                    break;
                case "click":
                    Act(rest, go => Engine.Click(go));
                    break;
                case "drag":
                    // The target (the second argument) is looked up before the dragged object. If
                    // the target is missing, nothing is dragged and no frame runs.
                    GameObject onto = Setup.Find(Arg(words, 2));
                    if (onto == null)
                    {
                        Console.WriteLine("no such object: " + words[2]);
                        break;
                    }
                    Act(Arg(words, 1), go => Engine.Drag(go, onto));
                    break;
                case "type":
                    // The text is every word after the object's name. `type Field` with nothing
                    // after it sets an empty string. onEndEdit is invoked by hand, so ClickCall
                    // listeners on the field run as they would when editing ends.
                    Act(Arg(words, 1), go =>
                    {
                        InputField field = Need<InputField>(go);
                        field.text = string.Join(" ", words.GetRange(2, words.Count - 2));
                        field.onEndEdit.Invoke(field.text);
                    });
                    break;
                case "slide":
                    Act(Arg(words, 1), go =>
                    {
                        Need<Slider>(go).value = float.Parse(Arg(words, 2), CultureInfo.InvariantCulture);
                    });
                    break;
                case "pinch":
                    // Two fingers moving apart by PIXELS (zoom in) or together (negative), for one frame;
                    // they start 1000 pixels further apart than they move, so that they never cross.
                    float apart = float.Parse(Arg(words, 1), CultureInfo.InvariantCulture);
                    // The first finger stays at the origin. For `pinch 50` the second finger is at
                    // x=1100 and came from 1050, so the fingers move apart. For `pinch -50` it is
                    // at 1000 and came from 1050, so they move together.
                    Input.touches = new[] { new Touch(), new Touch { position = new Vector2(1000f + Math.Abs(apart) + apart, 0f), deltaPosition = new Vector2(apart, 0f) } };
                    Engine.Frame();
                    // Cleared after the one frame, so the touches do not carry into later frames.
                    Input.touches = new Touch[0];
                    break;
                case "key":
                    // Parsing ignores case, so `key escape` gives KeyCode.Escape.
                    if (!Enum.TryParse(Arg(words, 1), true, out KeyCode key))
                    {
                        Console.WriteLine("no such key: " + words[1]);
                        break;
                    }
                    Engine.Press(key);
                    Engine.Frame();
                    break;
                case "look":
                    Look(rest);
                    break;
                default:
                    Console.WriteLine("unknown command: " + cmd);
                    break;
            }
        }

        /// <summary>
        /// The exception's message names the command, and Main prints it as, for example, "error:
        /// wait: missing argument".
        /// </summary>
        private static string Arg(List<string> words, int i)
        {
            if (i >= words.Count)
            {
                throw new Exception(words[0] + ": missing argument");
            }
            return words[i];
        }

        private static T Need<T>(GameObject go) where T : Component
        {
            T c = go.GetComponent<T>();
            if (c == null)
            {
                throw new Exception(go.name + " has no " + typeof(T).Name);
            }
            return c;
        }

        // Finds PATH, does the action, then runs one frame so its effect shows.
        private static void Act(string path, Action<GameObject> act)
        {
            // An unknown path prints a message, and neither the action nor the frame runs.
            GameObject go = Setup.Find(path);
            if (go == null)
            {
                Console.WriteLine("no such object: " + path);
                return;
            }
            act(go);
            Engine.Frame();
        }

        // Words split on spaces; "double quotes" keep spaces in one word.
        private static List<string> Split(string line)
        {
            // `quoted` flips at every double quote and the quote itself is dropped. For example,
            // a"b c"d becomes the one word "ab cd", and "" becomes an empty word because `any` is
            // set. An unclosed quote runs to the end of the line. Only spaces separate words, not
            // tabs.
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false;
            bool any = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    any = true;
                }
                else if (c == ' ' && !quoted)
                {
                    if (any)
                    {
                        words.Add(word.ToString());
                    }
                    word.Clear();
                    any = false;
                }
                else
                {
                    word.Append(c);
                    any = true;
                }
            }
            if (any)
            {
                words.Add(word.ToString());
            }
            return words;
        }

        // Prints the active objects under PATH (or every scene root) as an indented tree.
        private static void Look(string path)
        {
            if (path.Length == 0)
            {
                // Roots that are null or inactive are skipped. An object given by path is printed
                // even if it is inactive.
                foreach (GameObject root in Setup.Roots())
                {
                    if (root != null && root.activeInHierarchy)
                    {
                        Print(root, 0);
                    }
                }
                return;
            }
            GameObject go = Setup.Find(path);
            if (go == null)
            {
                Console.WriteLine("no such object: " + path);
                return;
            }
            Print(go, 0);
        }

        private static void Print(GameObject go, int depth)
        {
            var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
            // A tile prints as a single line, for example `3,-2 TAG ROOM [child "name"]`, where
            // ROOM is "-" when the tile has no IRooms. Its children are not printed as a tree
            // below it.
            if (TileName.IsMatch(go.name))
            {
                // A village tile: its tag and room, and who stands on it (apprentices, enemies, markers).
                IRooms room = go.GetComponent<IRooms>();
                line.Append(' ').Append(go.tag).Append(' ').Append(room == null ? "-" : room.GetType().Name);
                foreach (Transform child in go.transform)
                {
                    var who = child.GetComponent<Assets.GameLogic.Character.Character>();
                    // Only active children are listed, and children whose names start with
                    // "PathPointCenter" are left out. The quoted name is shown only for children
                    // that have a Character.
                    if (child.gameObject.activeInHierarchy && !child.name.StartsWith("PathPointCenter"))
                    {
                        line.Append(" [").Append(child.name).Append(who == null ? "" : " " + Quote(who.Name)).Append(']');
                    }
                }
                Console.WriteLine(line);
                return;
            }
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                line.Append(' ').Append(Quote(text.text));
            }
            InputField field = go.GetComponent<InputField>();
            if (field != null)
            {
                line.Append(" [input ").Append(Quote(field.text)).Append(']');
            }
            Slider slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                // The "0.##" format keeps at most two decimals: 0.5 prints as "0.5", 1 as "1" and
                // 0.333 as "0.33".
                line.Append(" [slider ").Append(slider.value.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
            }
            UIProgressBar bar = go.GetComponent<UIProgressBar>();
            if (bar != null)
            {
                line.Append(" [bar ").Append(bar.fillAmount.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
            }
            Camera camera = go.GetComponent<Camera>();
            if (camera != null)
            {
                // Where the camera looks: which part of the map the screen shows.
                line.Append(" [at ").Append(camera.transform.position.x.ToString("0.##", CultureInfo.InvariantCulture)).Append(", ").Append(camera.transform.position.y.ToString("0.##", CultureInfo.InvariantCulture)).Append(']');
            }
            Button button = go.GetComponent<Button>();
            // Only buttons that are not interactable are marked. An interactable button adds
            // nothing to its line.
            if (button != null && !button.interactable)
            {
                line.Append(" [locked]");
            }
            Console.WriteLine(line);
            // Children go two spaces deeper per level, and inactive ones are left out together
            // with everything under them.
            foreach (Transform child in go.transform)
            {
                if (child.gameObject.activeInHierarchy)
                {
                    Print(child.gameObject, depth + 1);
                }
            }
        }

        private static string Quote(string s)
        {
            // Null prints as "". Carriage returns are dropped and each newline is written as the
            // two characters \n, so every object stays on one output line.
            return "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";
        }
    }
}
