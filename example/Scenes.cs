/*
 * Gives each scene name a builder that Engine calls to create that scene's objects in code. The
 * preloader makes the GameController object with its helper children, and the menu makes fifteen
 * numbered level buttons. board_scene clones Prefabs.board, and the editor makes its panels,
 * texts, a grid of cell and bridge buttons, the item and enemy icons, and the covers that lock
 * three enemies. The board and editor builders read Prefabs.board, so Prefabs.Build has to run
 * before either of them does.
 */
using System.Collections.Generic;
using System.Linq;
using DollWar_EastFront;
using DollWar_Second;
using UnityEngine;
using UnityEngine.UI;

namespace DollWar.Example
{
    /// <summary>The five scenes, in build order.</summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.RegisterScene("preloader_scene", Preloader);
            Engine.RegisterScene("menu_scene", Menu);
            // The empty scene holds a single object with an EmptyManager.
            Engine.RegisterScene("empty_scene", () => Prefabs.Make("empty").AddComponent<EmptyManager>());
            // Each load clones the template, so every board starts from the same fresh state.
            Engine.RegisterScene("board_scene", () => Object.Instantiate(Prefabs.board));
            Engine.RegisterScene("editor_scene", Editor);
        }

        static void Preloader()
        {
            GameObject controller = Prefabs.Make("GameController");
            // The controller pieces are children of one GameController object, and the
            // GameController component is added last, after its children have theirs.
            Prefabs.Make("SceneController", parent: controller).AddComponent<SceneController>();
            Music music = Prefabs.Make("Music", parent: controller).AddComponent<Music>();
            // Six tracks in this order: four for the menu, then the editor's, then the board's.
            music.musicBox = new[] { "menu_1", "menu_2", "menu_3", "menu_4", "editor", "board" }
                .Select(n => new AudioClip(n)).ToArray();
            Prefabs.Make("DataManager", parent: controller).AddComponent<DataManager>();
            Prefabs.Make("Mapper", parent: controller).AddComponent<Mapper>();
            controller.AddComponent<GameController>();
        }

        // ten main levels, then five slots for the editor's maps
        static void Menu()
        {
            Prefabs.Make("menu").AddComponent<MenuManager>();
            for (int i = 1; i <= 15; i++)
            {
                // The buttons are named "1" to "15".
                Prefabs.Make(i.ToString()).AddComponent<LevelButton>();
            }
        }

        static void Editor()
        {
            EditorManager editor = Prefabs.Make("editor").AddComponent<EditorManager>();
            editor.audioClips = new[] { new AudioClip("click"), new AudioClip("none"), new AudioClip("alert") };
            editor.boardPrefab = Prefabs.board;
            editor.buttonPanel = Prefabs.Make("buttonPanel");
            editor.conditionPanel = Prefabs.Make("conditionPanel");
            editor.saveMapPanel = Prefabs.Make("saveMapPanel");
            editor.alertPanel = Prefabs.Make("alertPanel");
            editor.succecsPanel = Prefabs.Make("succecsPanel");
            // Only the alert and success panels start hidden; the other three start active, and
            // View lists them under "panel:".
            editor.alertPanel.SetActive(false);
            editor.succecsPanel.SetActive(false);
            editor.countStarsText = Text("stars", null, "");
            editor.firstCondText = Text("firstCondition", editor.conditionPanel, "");
            editor.secondCondBtn = Prefabs.Make("secondConditionButton", parent: editor.conditionPanel);
            // The second condition's button starts hidden, with its text as a child.
            editor.secondCondBtn.SetActive(false);
            editor.secondCondText = Text("secondCondition", editor.secondCondBtn, "");
            editor.stepTextNumber = Text("steps", editor.conditionPanel, " 5");
            editor.mapTextNumber = Text("mapNumber", editor.saveMapPanel, "");
            editor.succecsText = Text("succecs", editor.succecsPanel, "");
            editor.nextButton = Prefabs.Make("next");

            List<AbstractButton> grid = new List<AbstractButton>();
            // Row and column parity choose the button, filled in row-major order: even row and
            // even column give a cell, an even row alone gives a horizontal bridge, an even column
            // alone gives a vertical bridge, and both odd give a diagonal with two extra sprites.
            // Names are row * 10 + column, so row 1, column 2 is "12", a vertical bridge.
            for (int row = 0; row < editor.row; row++)
            {
                for (int column = 0; column < editor.column; column++)
                {
                    GameObject go = Prefabs.Make((row * 10 + column).ToString(), parent: editor.buttonPanel);
                    if (row % 2 == 0 && column % 2 == 0)
                    {
                        grid.Add(Button<CellButton>(go, "default", "active"));
                    }
                    else if (row % 2 == 0)
                    {
                        grid.Add(Button<BridgeButton>(go, "default", "horizontal"));
                    }
                    else if (column % 2 == 0)
                    {
                        grid.Add(Button<BridgeButton>(go, "default", "vertical"));
                    }
                    else
                    {
                        grid.Add(Button<BridgeButton>(go, "default", "diaginal_left", "diagonal_right"));
                    }
                }
            }
            // AllButtons keeps that row-major order.
            editor.AllButtons = grid.ToArray();

            // The player and teleport icons are limited to one instance; the five item icons are
            // not.
            editor.playerIcon = Icon(editor, "Player", "player", true);
            editor.teleportIcon = Icon(editor, "Teleport", "teleport", true);
            foreach (string thing in new[] { "star", "suit", "bear", "hidden", "box" })
            {
                Icon(editor, thing, thing, false);
            }
            Dictionary<string, GameObject> enemies = new Dictionary<string, GameObject>();
            foreach (string who in new[] { "moose", "pigfire", "wolf", "cannon", "fox", "tank", "moto", "rabbit", "dino" })
            {
                enemies[who] = Prefabs.Make(who, parent: editor.buttonPanel);
                // Each enemy icon has its plain sprite first, followed by four facings from
                // "_right" to "_back".
                Button<IconButton>(enemies[who], who, who + "_right", who + "_forward", who + "_left", who + "_back");
            }
            // Three covers, costing 3, 5 and 10 stars, go on the tank, moto and dino icons; with
            // three entries, DataManager's default ClosedButtons is "CCC".
            editor.closedButtons = new[] { Closed(enemies["tank"], 3), Closed(enemies["moto"], 5), Closed(enemies["dino"], 10) };
        }

        static Text Text(string name, GameObject parent, string text)
        {
            Text label = Prefabs.Make(name, parent: parent).AddComponent<Text>();
            label.text = text;
            return label;
        }

        static T Button<T>(GameObject go, params string[] sprites) where T : AbstractButton
        {
            T button = go.AddComponent<T>();
            button.buttonSprites = Prefabs.Sprites(sprites);
            // The Image starts on the first sprite in the list.
            go.AddComponent<Image>().sprite = button.buttonSprites[0];
            return button;
        }

        static GameObject Icon(EditorManager editor, string name, string sprite, bool oneInstance)
        {
            GameObject go = Prefabs.Make(name, parent: editor.buttonPanel);
            // The second sprite is the name with "_white" added, e.g. "star_white".
            Button<IconButton>(go, sprite, sprite + "_white").OneInstance = oneInstance;
            return go;
        }

        // covers the icon it locks until it is bought for its cost in stars
        static GameObject Closed(GameObject icon, int cost)
        {
            // The cover is a child named after its icon, e.g. "closed_tank", and Game.Send checks
            // for it before pressing the icon.
            GameObject go = Prefabs.Make("closed_" + icon.name, parent: icon);
            go.AddComponent<CloseButton>();
            Text("cost", go, cost.ToString());
            return go;
        }
    }
}
