/*
 * Base for board objects; Start joins the digits of the truncated x and z position into PosID.
 */
using UnityEngine;

namespace DollWar_EastFront
{
	public class Subject : MonoBehaviour
	{
		public int id;

		public virtual void Start()
		{
			string posId;
			int posX = (int)transform.position.x;
			int posZ = (int)transform.position.z;

			// x=3, z=5 gives 35; x=0 gives just z, such as 7.
			if (posX == 0)
			{
				posId = posZ.ToString();
			}
			else
				posId = posX.ToString() + posZ.ToString();

			id = int.Parse(posId); 
		}

		public int PosID { get { return id; } set { id = value; } }
	}
}
