/*
 * Runs the game as a text session. Start rebuilds the engine, the prefabs and the scene table and
 * opens preloader_scene, and Main then echoes each nonblank input line and passes it to Run. Run
 * carries out one send, click or wait command, lets the engine run until idle with a limit of
 * MaxSeconds, and answers with any error message followed by View. View reads the live objects
 * back as text: the scene and music, a 7 × 9 character map of the board with the steps and exit
 * state, the editor's panels and grid, and every Text.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using DollWar_EastFront;
using DollWar_Second;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace DollWar.Example
{
    /// <summary>
    /// Does the host's part: the prefabs, the scenes, the frame loop, the input and a text view.
    /// Commands, one a line: send NAME METHOD, click POSID, wait SECONDS.
    /// </summary>
    public static class Game
    {
        const float MaxSeconds = 60;

        public static void Main()
        {
            Console.Write(Start());
            for (string line; (line = Console.ReadLine()) != null;)
            {
                // Blank lines are skipped, since Run reads words[0] and a line of spaces would
                // split into no words.
                if (line.Trim().Length > 0)
                {
                    Console.WriteLine("> " + line);
                    Console.Write(Run(line));
                }
            }
        }

        /// <summary>Everything anew, preloader_scene loaded and run until idle.</summary>
        public static string Start()
        {
            // Order matters: the engine is cleared first, the board template exists before any
            // scene can clone it, and the scene builders are registered before LoadScene asks for
            // one.
            Engine.Reset();
            Prefabs.Build();
            Scenes.Register();
            SceneManager.LoadScene("preloader_scene");
            Engine.RunUntilIdle(MaxSeconds);
            return View();
        }

        public static string Run(string command)
        {
            // RemoveEmptyEntries lets extra spaces between words pass, e.g. "wait   2" gives
            // ["wait", "2"].
            string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string answer = string.Empty;
            switch (words[0])
            {
                case "send":
                    answer = Send(words[1], words[2]);
                    break;
                case "click":
                    // The number is parsed from the text and compared with each cell's PosID; the
                    // first match wins.
                    Cell cell = UnityEngine.Object.FindObjectsOfType<Cell>().FirstOrDefault(c => c.PosID == int.Parse(words[1]));
                    if (cell)
                    {
                        // Sends the OnMouseDown message that the engine would send on a real
                        // click.
                        cell.gameObject.SendMessage("OnMouseDown");
                    }
                    else
                    {
                        answer = "no cell " + words[1] + "\n";
                    }
                    break;
                case "wait":
                    // Parsed with the invariant culture, so "0.5" reads the same under any locale.
                    Engine.RunFor(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                default:
                    answer = "unknown command: " + words[0] + "\n";
                    break;
            }
            // Runs after every command, including refused and unknown ones.
            Engine.RunUntilIdle(MaxSeconds);
            return answer + View();
        }

        // a button press: refused while an active closed button covers it, as the overlay takes the click
        static string Send(string name, string method)
        {
            // Searches every active Transform, as FindObjectsOfType does by default, and takes the
            // first GameObject with exactly that name.
            GameObject go = UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).FirstOrDefault(g => g.name == name);
            if (!go)
            {
                return "no object " + name + "\n";
            }
            CloseButton cover = go.GetComponentInChildren<CloseButton>();
            // A CloseButton on go itself does not count, so "send closed_tank ..." reaches the
            // cover, while "send tank ..." is refused as long as closed_tank is present and
            // active.
            if (cover && cover.gameObject != go)
            {
                return "refused: " + name + " is closed\n";
            }
            go.SendMessage(method);
            return string.Empty;
        }

        public static string View()
        {
            StringBuilder view = new StringBuilder();
            AudioSource music = UnityEngine.Object.FindObjectOfType<Music>().GetComponent<AudioSource>();
            view.AppendLine("scene: " + SceneManager.GetActiveScene().name + ", music: " + (music.clip ? music.clip.name : "none"));

            BoardManager board = UnityEngine.Object.FindObjectOfType<BoardManager>();
            if (board)
            {
                // Seven rows by nine columns of spaces, indexed grid[x][z] by the rounded world
                // position.
                char[][] grid = Enumerable.Range(0, 7).Select(i => new string(' ', 9).ToCharArray()).ToArray();
                foreach (Bridge bridge in UnityEngine.Object.FindObjectsOfType<Bridge>())
                {
                    // A bridge's mark comes from the first letter of its name: "horizontal(Clone)"
                    // gives '-', vertical gives '|', left gives '\' and right gives '/'.
                    Put(grid, bridge, "-|\\/"["hvlr".IndexOf(bridge.name[0])]);
                }
                foreach (Cell cell in UnityEngine.Object.FindObjectsOfType<Cell>())
                {
                    // The whoOn value indexes the mark string, so 0 draws 'o' and 1 draws 'P';
                    // cells are drawn after bridges and overwrite any bridge on the same square.
                    Put(grid, cell, "oPEDBSHMT"[(int)cell.whoOn]);
                }
                foreach (Star star in UnityEngine.Object.FindObjectsOfType<Star>())
                {
                    // Stars come last and replace only an 'o', so a star never hides a character
                    // standing on its cell.
                    Put(grid, star, '*');
                }
                Counter counter = board.GetComponentInChildren<Counter>();
                // The digits come from the names of the top sprites: black "0" and "7" read "07",
                // while red "r0" and "r3" read "r0r3", which is shown as "-03".
                string steps = counter.leftSR[0].sprite ? counter.leftSR[0].sprite.name + counter.rightSR[0].sprite.name : "";
                view.AppendLine("steps: " + (steps.Contains('r') ? "-" + steps.Replace("r", "") : steps)
                    + ", exit: " + (board.teleport && board.teleport.Activated ? "open" : "closed"));
                view.AppendLine(string.Join("\n", grid.Select(r => new string(r))));
            }

            EditorManager editor = UnityEngine.Object.FindObjectOfType<EditorManager>();
            if (editor)
            {
                GameObject[] panels = { editor.buttonPanel, editor.conditionPanel, editor.saveMapPanel, editor.alertPanel, editor.succecsPanel };
                // Lists, by name, each panel whose own active flag is on.
                view.AppendLine("panel: " + string.Join(" ", panels.Where(p => p.activeSelf).Select(p => p.name)));
                view.AppendLine("grid: " + string.Join(" ", editor.AllButtons.Where(b => b.buttonImage.name != "default")
                    .Select(b => b.name + ":" + b.buttonImage.name)));
            }

            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
            {
                // Red text is flagged because the view has no colours.
                view.AppendLine(text.name + ": " + text.text + (text.color.Equals(Color.red) ? " (red)" : ""));
            }
            return view.ToString();
        }

        static void Put(char[][] grid, Component thing, char mark)
        {
            int x = (int)Math.Round(thing.transform.position.x), z = (int)Math.Round(thing.transform.position.z);
            // Anything that rounds to a position outside the 7 × 9 grid is left out.
            if (x >= 0 && x < 7 && z >= 0 && z < 9 && (mark != '*' || grid[x][z] == 'o'))
            {
                grid[x][z] = mark;
            }
        }
    }
}
