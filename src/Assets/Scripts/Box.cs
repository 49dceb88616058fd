/*
 * A Character whose step start does nothing and whose step exit ends the board player's turn.
 */
namespace DollWar_EastFront
{
	public class Box : Character
	{
		protected override void StartStep(Cell target)
		{
		}

		protected override void ExitStep()
		{
			board.player.EndMyTurn = true;
		}
	}
}
