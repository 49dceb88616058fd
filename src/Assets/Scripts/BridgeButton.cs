/*
 * An AbstractButton whose ID is parsed from its GameObject name at Start, so that name must be an
 * integer.
 */
using UnityEngine;
using DollWar_Second;
using UnityEngine.UI;

namespace DollWar_EastFront
{
	public class BridgeButton : AbstractButton
	{
		public int ID
		{
			get;
			set;
		}

		protected override void Start()
		{
			base.Start();
			ID = int.Parse(gameObject.name);
		}
	}
}
