/*
 * A suit pickup whose material toggles between two clothes; taking it toggles it and hides the
 * object.
 */
using UnityEngine;

namespace DollWar_EastFront
{
	public class Suit : Subject
	{
		public Material[] clothes;
		private MeshRenderer rend;
		
		/// <summary>
		/// rend is found only here, so ChangeDress needs Start to have run.
		/// </summary>
		public override void Start()
		{
			base.Start();
			rend =GetComponentInChildren<MeshRenderer>();
		}

		public void DressUp()
		{
			ChangeDress();
			gameObject.SetActive(false);
		}

		public void ChangeDress()
		{
			if(clothes[0] == rend.sharedMaterial)
				rend.sharedMaterial = clothes[1];
			else
				rend.sharedMaterial = clothes[0];

		}

	}
}
