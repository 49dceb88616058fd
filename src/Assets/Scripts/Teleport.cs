/*
 * A Subject with a settable Activated flag whose Teleportation hides its own game object.
 */
using UnityEngine;

namespace DollWar_EastFront
{
	public class Teleport : Subject
	{
		public bool Activated { get; set; }

		public void Teleportation()
		{
			gameObject.SetActive(false);
		}
	}
}
