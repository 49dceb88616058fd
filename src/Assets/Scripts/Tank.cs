/*
 * Tank patrol enemy that kills its target at once, fires after 0.4s with shooting smoke, and when
 * moving waits 0.8s before stepping and trailing gas smoke.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DollWar_EastFront
{
    public class Tank : Patrol
    {
    	[Header("                   Tank part ")]
		public GameObject shootSmokePrefab;
        public GameObject gazSmokePrefab;
        public Transform muzzleShootSmoke;
		public Transform muzzleGazSmoke;

    	public override void Attack(Character target)
		{
			// The shot effect is delayed while death starts immediately.
			Invoke("ShootTank", 0.4f);
			anim.SetBool("Attack", true);
			anim.SetBool("Idle", false);
			target.Death(delayTargetDeath);
			// Only an Enemy-tagged target is removed from the board's list and followed by
			// AfterAttack after 1s.
			if(target.gameObject.tag == "Enemy")
			{
				board.AllEnemies.Remove(target.GetComponent<BaseAI>());
				Invoke("AfterAttack", 1f);
				
			}
		}

		protected override void O()
    	{
    		anim.SetBool("Idle", false);
    		Invoke("MoveTank", 0.8f);
    	}

		private void ShootTank()
		{
			PlaySound(attackSound);
			// Smoke is parented to the muzzle and destroyed after 3s; gas smoke lasts 6s.
			Destroy(Instantiate(shootSmokePrefab, muzzleShootSmoke),3);
			anim.SetBool("Attack", false);
			anim.SetBool("Idle",true);
		}

		private void MoveTank()
    	{
    		Step(nextCell, moveTime, 0.5f);
    		Destroy(Instantiate(gazSmokePrefab, muzzleGazSmoke.position, muzzleGazSmoke.rotation, transform),6);
    	}
    }
}
