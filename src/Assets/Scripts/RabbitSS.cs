/*
 * Rabbit enemy whose attack, after the base attack, also steps quickly onto nextCell.
 */
using UnityEngine;

namespace DollWar_EastFront
{   
    public class RabbitSS : BaseAI
	{
		public override void Attack(Character target)
		{
			base.Attack(target);
			Step(nextCell, 0.3f, 0.2f, iTween.EaseType.linear);
		}
	}
}
