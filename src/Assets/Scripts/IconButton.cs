/*
 * A palette icon that reports itself through ActiveIcon when clicked at sprite index 0 and reports
 * null at the last index. The base class then cycles its sprite.
 */
using UnityEngine.UI;
using System;

namespace DollWar_EastFront
{
	public class IconButton : AbstractButton
	{
		public bool OneInstance;
		public event Action<IconButton> ActiveIcon;

		public override void ClickButton()
		{
			if(currentIndex == 0)
			{
				ActiveIcon(this);
			}
			else if(currentIndex == buttonSprites.Length - 1)
			{
				ActiveIcon(null);
			}
				
			base.ClickButton();
		}
	}
}
