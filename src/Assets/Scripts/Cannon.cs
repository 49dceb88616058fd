/*
 * A BaseAI that adds a muzzle smoke effect to each attack and removes it after ten seconds. It
 * ends its turn instead of turning around.
 */
using UnityEngine;

namespace DollWar_EastFront
{
	public class Cannon : BaseAI
	{
		[Header("                   Cannon part ")]
		public Transform muzzleSmoke;
		public GameObject smokePrefab;

		public override void Attack(Character target)
		{
			base.Attack(target);
			Destroy(Instantiate(smokePrefab, muzzleSmoke), 10);
		}

		protected override void TurnAround()
		{
			ExitTurn();
		}
	}
}
