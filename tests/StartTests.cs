/*
 * Check the game right after start and the menu buttons: the preloader leads to menu_scene with
 * its music, button 1 loads the first main level onto the board, the editor button opens the
 * editor, and every built-in level decrypts to the same line format Load writes.
 */
using System.Linq;
using DollWar_Second;
using Xunit;

namespace DollWar.Tests
{
    public class StartTests : Play
    {
        [Fact]
        public void PreloaderOpensTheMenuWithItsMusic()
        {
            Assert.StartsWith("scene: menu_scene, music: menu_1\n", start);
            Assert.True(UnityEngine.Object.FindObjectOfType<Music>().GetComponent<UnityEngine.AudioSource>().isPlaying);
            Assert.Equal(10, GameController.CountTutorialLevels);
            Assert.Equal(5, GameController.CountMyMapLevels);
        }

        [Fact]
        public void LevelButtonLoadsLevelOneIntoTheBoard()
        {
            string view = Run("send 1 PushButton");

            // The view draws the rows decrypted below, with x as blank, Z as * and E on the three
            // enemy cells 0, 6 and 22.
            Assert.Contains("scene: board_scene, music: board\nsteps: 28, exit: closed\n"
                + "E   * E *\n|  /| | |\n*-E-o-o-o\n| | | | |\n*-o-o-o-*\n  |   |  \n  P   T  \n", view);
            // 42 links up through the | at 32 to 22, sideways through the - at 41 and 43, and down
            // through the | at 52 to 62.
            Assert.Equal(new[] { 22, 40, 44, 62 }, Cell(42).ListChainedCells.OrderBy(i => i));
            Assert.Equal(new[] { 6, 22, 0 }, Board.AllEnemies.Select(e => e.PosID));
            Assert.True(Board.AllEnemies.All(e => e.myCell.whoOn == DollWar_EastFront.CellStatus.Enemy));
            Assert.Equal(62, Board.player.PosID);
        }

        [Fact]
        public void EditorButtonOpensTheEditor()
        {
            Assert.StartsWith("scene: editor_scene, music: editor\npanel: buttonPanel\n", Run("send menu OnEditorButton"));
        }

        [Fact]
        public void EveryMainLevelDecrypts()
        {
            DataManager data = GameController.data;
            foreach (string[] level in GameController.mapper.Mainlevels)
            {
                string[] lines = level.Select(data.Decrypt).ToArray();
                Assert.Equal("7X9", lines[0]);
                // Entry 10 counts the enemy lines that follow; the first level has 14 lines, and
                // 14 minus 11 gives its 3 enemies.
                Assert.Equal(lines.Length - 11, int.Parse(lines[10]));
                // Entries 3 to 9 are the seven board rows, each nine characters from the map's
                // alphabet.
                Assert.All(lines.Skip(3).Take(7), row => Assert.Matches("^[xo|LR\\-PZSMHBT]{9}$", row));
            }
            Assert.Equal(new[] { "7X9", "28", "1+0", "oxxxZxoxZ", "|xxR|x|x|", "Z-o-o-o-o", "|x|x|x|x|", "Z-o-o-o-Z",
                "xx|xxx|xx", "xxPxxxTxx", "3", "pigfire_forward_0", "cannon_forward_6", "wolf_right_22" },
                GameController.mapper.Mainlevels[0].Select(data.Decrypt));
        }
    }
}
