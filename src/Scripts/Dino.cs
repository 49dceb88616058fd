using UnityEngine;
namespace DollWar_EastFront
{
public class Dino : Patrol
	{
		
		public override void Attack(Character target) {
			base.Attack(target);

			Step(nextCell, moveTime, 0, iTween.EaseType.linear);
		}

		public override bool CanKillEnemy() {

			string sum = EventGenerator(nextCell);
			BaseAI en = null;

			if (sum == "E") {
				en = board.AllEnemies.Find(e => e.PosID == nextCell.PosID);
				if (en && !en.GodMode) {
					Attack(en);
					return true;
				}
			}

			return false;
		}
	}
}
