/*
 * Makes a patrolling unit strike a non-god-mode enemy standing on its next cell, then move onto
 * that cell once the inherited attack has run.
 */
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
			BaseAI enemy = null;

			if (sum == "E") {
				enemy = board.AllEnemies.Find(e => e.PosID == nextCell.PosID);
				if (enemy && !enemy.GodMode) {
					Attack(enemy);
					return true;
				}
			}

			return false;
		}
	}
}
