/*
 * Drive the map editor through text commands sent to named objects: picking a tool and then
 * clicking grid ids places pieces, and the next button leads from the grid to conditions, then to
 * a try of the map, then to saving it in a numbered slot. The tests follow that path and replay a
 * saved map, check that conditions the map can't meet are refused and that losing the try returns
 * to the grid, and check that closed buttons cost stars.
 */
using System.IO;
using System.Linq;
using DollWar.Example;
using DollWar_Second;
using UnityEngine;
using Xunit;

namespace DollWar.Tests
{
    public class EditorTests : Play
    {
        [Fact]
        public void MapMadeOnTheGridIsCheckedTriedSavedAndPlayedFromItsSlot()
        {
            // With the player tool picked, clicking 40 places nothing, so the grid line of the
            // view stays empty.
            Assert.Contains("grid: \n", Run("send menu OnEditorButton", "send Player ClickButton", "send 40 ClickButton"));
            Run("send 60 ClickButton", "send 61 ClickButton");
            EditorManager editor = Object.FindObjectOfType<EditorManager>();
            // With only the player at 60 and a link at 61, the player icon is hidden and next is
            // still off.
            Assert.False(editor.playerIcon.activeSelf);
            Assert.False(editor.nextButton.activeSelf);
            string view = Run("send Teleport ClickButton", "send 64 ClickButton", "send 63 ClickButton", "send editor OnNextButton");
            Assert.Contains("panel: buttonPanel\ngrid: 60:player_white 61:horizontal 63:horizontal 64:teleport_white\n", view);
            Assert.True(editor.nextButton.activeSelf);

            // Cell 62 closes the chain from 60 to 64, after which next moves on to the condition
            // panel.
            Assert.Contains("panel: conditionPanel\n", Run("send 62 ClickButton", "send editor OnNextButton"));
            Assert.Contains("steps: 05, exit: open\n", Run("send editor OnNextButton"));
            // Walking 62 and then 64 reaches the teleport, which ends the try on the save panel.
            Assert.Contains("panel: saveMapPanel\n", Run("click 62", "click 64"));
            // Slot numbers wrap: left from 11 gives 15 and right from 15 gives 11, matching the
            // five slots StartTests expects.
            Assert.Contains("mapNumber: 15", Run("send editor OnLeftMap"));
            Assert.Contains("mapNumber: 11", Run("send editor OnRightMap"));
            Assert.Contains("panel: buttonPanel\n", Run("send editor OnNextButton"));
            Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "11.map")));

            Run("send editor BackButton");
            // The replayed map shows six rows of nine spaces above the bottom row, where P at 60,
            // o at 62 and T at 64 are joined by the placed links.
            Assert.EndsWith("steps: 05, exit: open\n" + string.Concat(Enumerable.Repeat(new string(' ', 9) + "\n", 6)) + "P-o-T    \n",
                Run("send 11 PushButton"));
        }

        [Fact]
        public void ConditionsMustFitTheMapAndLosingTheTryGoesBackToTheGrid()
        {
            Run("send menu OnEditorButton", "send Player ClickButton", "send 60 ClickButton", "send Teleport ClickButton", "send 64 ClickButton");
            Run("send 61 ClickButton", "send 62 ClickButton", "send 63 ClickButton", "send 50 ClickButton", "send 40 ClickButton", "send 30 ClickButton");
            Run("send cannon ClickButton", "send cannon ClickButton", "send 20 ClickButton", "send editor OnNextButton");
            // Two presses select Saving Mishka, which this map has no Mishka for, so next stays on
            // the button panel.
            Assert.Contains("firstCondition: Saving Mishka", Run("send editor OnFirstConditionButton", "send editor OnFirstConditionButton"));
            Assert.Contains("panel: buttonPanel\n", Run("send editor OnNextButton"));

            // OnLeftStep moves the steps to 50 here, and Kill them all! is refused as well.
            string view = Run("send editor OnNextButton", "send editor OnLeftStep", "send editor OnFirstConditionButton", "send editor OnFirstConditionButton");
            Assert.Contains("steps: 50\n", view);
            Assert.Contains("firstCondition: Kill them all!", view);
            Assert.Contains("panel: buttonPanel\n", Run("send editor OnNextButton"));

            // A later condition choice is accepted, and the try starts with 50 steps and an open
            // exit.
            Assert.Contains("steps: 50, exit: open", Run("send editor OnNextButton", "send editor OnFirstConditionButton",
                "send editor OnFirstConditionButton", "send editor OnFirstConditionButton", "send editor OnNextButton"));
            // Stepping to 40 loses the try, which returns to the button panel with no board left
            // in the scene.
            Assert.Contains("panel: buttonPanel\n", Run("click 40"));
            Assert.Null(Object.FindObjectOfType<DollWar_EastFront.BoardManager>());
        }

        [Fact]
        public void ClosedButtonOpensForItsCostInStarsAndStaysOpen()
        {
            GameController.data.CountStars = 4;
            Run("send menu OnEditorButton");
            Assert.Contains("refused: tank is closed", Run("send tank ClickButton"));

            // Opening the moto with 4 stars leaves the count unchanged, while opening the tank
            // takes it from 4 to 1, a cost of 3.
            Assert.Contains("stars:  4\n", Run("send closed_moto OnOpenButton"));
            Assert.Contains("stars:  1\n", Run("send closed_tank OnOpenButton"));
            Assert.DoesNotContain("refused", Run("send tank ClickButton"));

            Run("send editor OnBackButton", "send menu OnEditorButton");
            Assert.Contains("stars:  1\ncost: 5\ncost: 10\n", Game.View());
            // ClosedButtons keeps one letter per closed button: O for the opened one and C for
            // each one still shut.
            Assert.Equal("OCC", GameController.data.ClosedButtons);
        }
    }
}
