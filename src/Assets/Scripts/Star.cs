/*
 * A collectible star: touching the player raises TakeStar with the star object, while touching an
 * enemy raises LooseStar at once and hides the star one second later.
 */
using UnityEngine;
using System;

namespace DollWar_EastFront
{
    public class Star : Subject
    {
        public event Action<GameObject> TakeStar;
        public event Action LooseStar;

        private void OnTriggerEnter(Collider other)
        {
            switch (other.tag)
            {
                case "Player":
                    if (TakeStar != null)
                        TakeStar(gameObject);
                    break;

                case "Enemy":
                    // Only the hiding waits; LooseStar fires before it.
                    Invoke("LoseStar", 1f);
                    if (LooseStar != null)
                        LooseStar();
                    break;

            }
        }

        private void LoseStar()
        {
            gameObject.SetActive(false);
        }


    }

}
