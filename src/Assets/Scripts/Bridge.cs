/*
 * Changes the bridge's material while a collider not tagged "Cell" passes through its trigger:
 * materials[1] on entry and materials[0] on exit.
 */
using UnityEngine;

namespace DollWar_EastFront
{
	public class Bridge : Subject
	{
		public bool OverMe;
		public MeshRenderer Rend;
		public Material[] materials;

		private void OnTriggerEnter(Collider other)
		{
			if(other.tag != "Cell")
			{
				Rend.sharedMaterial = materials[1];
			}
		}

		private void OnTriggerExit(Collider other)
		{
			if(other.tag != "Cell")
			{
				Rend.sharedMaterial = materials[0];
			}
		}
	}
}
