using System;
using UnityEngine;

namespace DollWar_EastFront
{
	public class LevelButton : MonoBehaviour
	{
		private int myNumber;

		public event Action<int> ButtonPushed; // событие с целочисленным аргументом

		private void Start()
		{
			// чтобы узнать номер уровня, проверяем имя объекта:
			myNumber = int.Parse(gameObject.name);
		}

		public void PushButton()
		{
			ButtonPushed(myNumber);
		}
	}
}
