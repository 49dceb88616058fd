using UnityEngine;

namespace DollWar_EastFront
{
	public class Subject : MonoBehaviour
	{
		public int id;

		public virtual void Start()
		{
			string orderId;
			int posX = (int)transform.position.x;
			int posZ = (int)transform.position.z;

			if (posX == 0)
			{
				orderId = posZ.ToString();
			}
			else
				orderId = posX.ToString() + posZ.ToString();

			id = int.Parse(orderId); 
		}

		public int PosID { get { return id; } set { id = value; } }
	}
}
