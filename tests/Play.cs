/*
 * A base class whose constructor gives each test a fresh temporary data folder through
 * DOLLWAR_DATA, starts the game and keeps the first view. Tests then drive the game with text
 * commands and look at live objects through Board, Cell and Enemy. The assembly runs its tests one
 * at a time because the environment variable and the game's static state are shared across the
 * process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DollWar.Example;
using DollWar_EastFront;
using DollWar_Second;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DollWar.Tests
{
    /// <summary>Each test starts the example anew, with its own data folder, in menu_scene.</summary>
    public abstract class Play
    {
        protected readonly string start;

        protected Play()
        {
            Environment.SetEnvironmentVariable("DOLLWAR_DATA", Directory.CreateTempSubdirectory("dollwar").FullName);
            start = Game.Start();
        }

        /// <summary>
        /// Returns the view after the last command only, or null when no command is given.
        /// </summary>
        protected static string Run(params string[] commands)
        {
            string view = null;
            foreach (string command in commands)
            {
                view = Game.Run(command);
            }
            return view;
        }

        /// <summary>
        /// Looked up on each access, so it is null whenever no board is loaded.
        /// </summary>
        protected static BoardManager Board { get { return UnityEngine.Object.FindObjectOfType<BoardManager>(); } }

        protected static Cell Cell(int id)
        {
            return Board.AllCells.Find(c => c.PosID == id);
        }

        protected static BaseAI Enemy(string name)
        {
            return UnityEngine.Object.FindObjectsOfType<BaseAI>().First(e => e.name.StartsWith(name));
        }

        /// <summary>Saves a map in the first save slot (its last rows given, the rest empty) and plays it from the menu.</summary>
        protected static string Load(string conditions, string[] rows, params string[] enemies)
        {
            // The header gives the size, a budget of 20 steps and the condition string.
            List<string> lines = new List<string> { "7X9", "20", conditions };
            // Missing top rows become empty strings, and the padding turns every row into nine
            // characters of x filler; for example, one given row follows six rows of x.
            lines.AddRange(Enumerable.Repeat("", 7 - rows.Length).Concat(rows).Select(r => r.PadRight(9, 'x')));
            lines.Add(enemies.Length.ToString());
            lines.AddRange(enemies);
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "11.map"), lines.Select(GameController.data.Encrypt));
            return Run("send 11 PushButton");
        }
    }
}
