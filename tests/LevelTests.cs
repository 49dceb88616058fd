/*
 * Build small boards with Load and check the play rules by clicking cell ids: moving only along
 * links while counting steps, cannons, hiding cells, boxes, suits, Mishka, stars, and how enemies
 * move, chase and kill. Cell ids are the row times ten plus the column of the seven-by-nine grid,
 * so a P at the left of the bottom row starts at 60. A loss restarts the level, which shows up as
 * board_scene loaded again with 20 steps and the player back on 60.
 */
using System.IO;
using DollWar_EastFront;
using DollWar_Second;
using UnityEngine;
using Xunit;

namespace DollWar.Tests
{
    public class LevelTests : Play
    {
        [Fact]
        public void PlayerMovesOnlyToAChainedCellAndCountsTheStep()
        {
            // The bottom row is linked from 60 to 68, and only 60 links up to 40, through the | at
            // 50.
            Load("3+0", new[] { "o-o-oxxxT", "|xxxxxxxx", "P-o-o-o-o" });

            // 64 isn't linked to 60, so the click is ignored and the count stays at 20.
            Assert.Contains("steps: 20", Run("click 64"));
            Assert.Equal(60, Board.player.PosID);
            Assert.Contains("steps: 19", Run("click 62"));
            Assert.Equal(62, Board.player.PosID);
            Assert.Equal(CellStatus.Empty, Cell(60).whoOn);

            // Eight more moves take 19 down to 11, and the test expects the exit to open at 10.
            string view = Run("click 64", "click 66", "click 68", "click 66", "click 64", "click 62", "click 60", "click 40");
            Assert.Contains("steps: 11, exit: closed", view);
            Assert.Contains("steps: 10, exit: open", Run("click 42"));
        }

        [Fact]
        public void ShooterKillsTwoCellsAheadButNotAHiddenPlayer()
        {
            // Cannons at 24 and 28 face down their columns: the one at 24 reaches 44 and 64, and
            // the one at 28 reaches 48 and 68.
            Load("0+0", new[] { "xxxxxxxxT", "xxxxxxxxx", "xxxxoxxxo", "xxxx|xxx|", "xxxxoxxxo", "xxxx|xxx|", "P-o-H-o-o" }, "cannon_forward_24", "cannon_forward_28");

            Run("click 62", "click 64");
            Assert.Equal(64, Board.player.PosID);
            // The H at 64 hides the player, so its shot doesn't kill; 66 is in neither line.
            Assert.Equal(CellStatus.Hidden, Cell(64).whoOn);
            Run("click 66");
            Assert.False(Board.player.Dead);

            // 68 is hit by the cannon at 28, so the level restarts.
            string view = Run("click 68");
            Assert.Contains("scene: board_scene, music: board\nsteps: 20", view);
            Assert.Equal(60, Board.player.PosID);
        }

        [Fact]
        public void PlayerPushesABox()
        {
            // The box is pushed from 62 to 64. With no link past 64 it can't move again, so the
            // second click adds no step.
            Load("0+0", new[] { "P-B-oxxxT" });

            Run("click 62");
            Assert.Equal(62, Board.player.PosID);
            Assert.Equal(64, Board.AllBoxes[0].PosID);
            Assert.Equal(CellStatus.Box, Cell(64).whoOn);
            Assert.Contains("steps: 19", Run("click 64"));
        }

        [Fact]
        public void SuitMakesThePlayerProofAgainstShots()
        {
            // The cannon at 22 reaches 42 and 62, where the suit is put on, and the player lives.
            Load("0+0", new[] { "xxoxxxxxx", "xx|xxxxxx", "xxoxxxxxx", "xx|xxxxxx", "P-S-oxxxT" }, "cannon_forward_22");

            Run("click 62");
            Assert.True(Board.player.GodMode);
            Assert.False(Board.suit.gameObject.activeSelf);
            Assert.Equal("player_suit", Board.player.rend.sharedMaterial.name);
            Assert.False(Board.player.Dead);
        }

        [Fact]
        public void SecondSuitIsPutOnToo()
        {
            // The player starts at 62 between two suits and walks only onto the one at 64.
            Load("0+0", new[] { "S-P-SxxxT" });

            Run("click 64");
            Assert.False(Board.suit.gameObject.activeSelf);
            Assert.Equal("player_suit", Board.player.rend.sharedMaterial.name);
        }

        [Fact]
        public void SavingMishkaOpensTheExitThatLeadsToTheMenu()
        {
            // Under 2+0 the exit stays closed until Mishka at 62 is picked up, and stepping on T
            // at 64 then returns to the menu.
            Assert.Contains("exit: closed", Load("2+0", new[] { "P-M-T" }));

            Assert.Contains("exit: open", Run("click 62"));
            Assert.True(Board.player.littleMishka);
            Assert.StartsWith("scene: menu_scene", Run("click 64"));
        }

        [Fact]
        public void PlayerKillsAnEnemy()
        {
            // The dino at 62 faces left toward the player. Moving onto it kills it, empties the
            // enemy list and opens the exit.
            Load("6+4", new[] { "P-o-oxxxT" }, "dino_left_62");
            BaseAI dino = Enemy("dino");

            Assert.Contains("exit: open", Run("click 62"));
            Assert.Empty(Board.AllEnemies);
            Assert.False(dino.gameObject.activeSelf);
        }

        [Fact]
        public void TakenStarCountsAndCollectingAllOpensTheExit()
        {
            // Each Z adds one to the saved star count, and the exit opens only after the second.
            Load("1+0", new[] { "P-Z-Z-T" });

            Assert.Contains("exit: closed", Run("click 62"));
            Assert.Equal(1, GameController.data.CountStars);
            Assert.Contains("exit: open", Run("click 64"));
            Assert.Equal(2, GameController.data.CountStars);
        }

        [Fact]
        public void StarTakenByAnEnemyLosesACollectingLevel()
        {
            // The dino at 40 walks right onto the star at 42, so the level can't be finished and
            // the first move restarts it.
            Load("1+0", new[] { "o-Z-o", "xxxxxxxxx", "P-o-ZxxxT" }, "dino_right_40");

            Assert.Contains("steps: 20", Run("click 62"));
            Assert.Equal(60, Board.player.PosID);
        }

        [Fact]
        public void PatrollerWalksAndTurnsAtTheEndWatchmanTurns()
        {
            Load("0+0", new[] { "o-o-o", "xxxxxxxxx", "o-o-o", "xxxxxxxxx", "P-o-oxxxT" }, "wolf_right_20", "pigfire_right_42");

            Run("click 62");
            // On each move the wolf steps one cell and the pigfire turns: 20 to 22 with the
            // pigfire looking left, then 22 to 24, where the row ends and the wolf turns left
            // while the pigfire looks right again.
            Assert.Equal(22, Enemy("wolf").PosID);
            Assert.Equal(Sides.Left, Enemy("pigfire").MyLook);
            Run("click 64");
            Assert.Equal(24, Enemy("wolf").PosID);
            Assert.Equal(Sides.Left, Enemy("wolf").MyLook);
            Assert.Equal(Sides.Right, Enemy("pigfire").MyLook);
        }

        [Fact]
        public void ChaserIsAlertedThenFollowsThePlayersTrail()
        {
            // The moto at 20 faces down its column. Stepping to 60 alerts it, and once it is
            // chasing it follows the trail, reaching 40 and then 60, where the player stood two
            // moves earlier.
            Load("0+0", new[] { "oxxxxxxxx", "|xxxxxxxx", "oxxxxxxxx", "|xxxxxxxx", "o-P-oxxxT" }, "moto_forward_20");
            BaseAI moto = Enemy("moto");

            Run("click 60");
            Assert.True(moto.alert);
            Run("click 62");
            Assert.True(moto.chasing);
            Assert.Equal(40, moto.PosID);
            Run("click 64");
            Assert.Equal(60, moto.PosID);
        }

        [Fact]
        public void DinoKillsAnotherEnemy()
        {
            // The dino at 20 walks right into the moose at 22 and kills it, leaving one enemy, and
            // the exit opens.
            Load("5+0", new[] { "o-o-o", "xxxxxxxxx", "xxxxxxxxx", "xxxxxxxxx", "P-oxxxxxT" }, "dino_right_20", "moose_left_22");
            BaseAI moose = Enemy("moose");

            Assert.Contains("exit: open", Run("click 62"));
            Assert.Single(Board.AllEnemies);
            Assert.True(moose.Dead);
        }

        [Fact]
        public void EmptySlotGoesBackToTheMenu()
        {
            // Slot 12 has no map file, so pushing it goes back to the menu.
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "12.map")));
            Assert.StartsWith("scene: menu_scene", Run("send 12 PushButton"));
        }
    }
}
