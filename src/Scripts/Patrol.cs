/*
 * Patrol movement for enemies, chosen from a two-letter code in which the first letter picks the
 * branch and the second refines it. Stepping onto the next cell is blocked by any bridge a
 * bypassing patroller is standing over; patrollers with canByPass walk around such spots with
 * ByPass instead. OX steps and then turns around by flagging mustTurnAround, which ExitStep
 * consumes once the move completes. The trigger handlers keep each Bridge's OverMe flag current.
 */
using UnityEngine;

namespace DollWar_EastFront
{
    public class Patrol : BaseAI
    {
        [Header("                   I'm a Patroller!")]
        public bool canByPass = false;
        /// <summary>
        /// Set by OX so that the step in progress ends with a turn instead of the usual ExitStep.
        /// </summary>
        protected bool mustTurnAround = false;

        protected override void PatrolBehaviour(string sum)
        {
            char first = sum[0];

            BaseAI other = null;

            if (first == 'O')
            {
                if (sum == "OX")
                {
                    OX();
                }
                else if (sum == "OE")
                {
                    // With nobody actually on the cell past the next one, step once and turn back.
                    other = board.AllEnemies.Find(e => e.PosID == overNextCell.PosID);
                    // Steps on when exactly one of the two is a Dino, or when the other is not
                    // chasing or is itself a patroller; otherwise steps and turns.
                    if (other == null) OX();
                    
                    else if (
                    (GetComponent<Dino>() && !other.GetComponent<Dino>()) ||
                    (!GetComponent<Dino>() && other.GetComponent<Dino>()))
                        O();

                    else if (
                        !other.chasing ||
                        other.GetComponent<Patrol>())
                        O();
                    else OX();
                }
                else O();
            }
            else if (first == 'E')
            {
                if (sum == "EO" || sum == "EP") EOifPass();
                else X();
            }
            else if (first == 'H')
            {
                if (sum == "HO" || sum == "HP")
                {
                    HObyPass();
                }
                else if (sum == "HE")
                {
                    HEifPass();
                }
                else X();
            }
            else X();
        }

        protected virtual void X()
        {
            TurnAround();
        }

        protected virtual void O()
        {
            // The bridge between two cells has the ID halfway between theirs, e.g. cells 12 and 14
            // give bridge 13.
            if (nextCell.MyBridges.Exists(b => b.PosID == (PosID + nextCell.PosID) / 2 && b.OverMe))
            {
                if (canByPass) ByPass(nextCell);
                else X();
            }
            else Step(nextCell, 1.2f, 0, iTween.EaseType.linear);
        }

        protected virtual void OX()
        {
            mustTurnAround = true;
            O();
        }

        protected virtual void HObyPass()
        {

            if (canByPass)
            {

                // Turns back if the bridge between this cell and the next is occupied, or the one
                // beyond the next cell in the facing direction: +10 facing left, -10 right, +1
                // forward, -1 otherwise.
                if (nextCell.MyBridges.Exists(b => b.PosID == (PosID + nextCell.PosID) / 2 && b.OverMe))
                {
                    X();
                    return;
                }

                if (MyLook == Sides.Left)
                {
                    if (nextCell.MyBridges.Exists(b => b.PosID == nextCell.PosID + 10 && b.OverMe))
                    {
                        X();
                        return;
                    }
                }
                else if (MyLook == Sides.Right)
                {
                    if (nextCell.MyBridges.Exists(b => b.PosID == nextCell.PosID - 10 && b.OverMe))
                    {
                        X();
                        return;
                    }
                }
                else if (MyLook == Sides.Forward)
                {
                    if (nextCell.MyBridges.Exists(b => b.PosID == nextCell.PosID + 1 && b.OverMe))
                    {
                        X();
                        return;
                    }
                }
                else
                {
                    if (nextCell.MyBridges.Exists(b => b.PosID == nextCell.PosID - 1 && b.OverMe))
                    {
                        X();
                        return;
                    }
                }

                ByPass(nextCell);
            }
            else X();
        }

        protected virtual void EOifPass()
        {

            if (canByPass)
            {
                // Bypasses only a patroller on the next cell that can also bypass and is not
                // chasing; otherwise ends the turn in place when hidden, else turns around.
                if (board.AllEnemies.Exists(e => e.PosID == nextCell.PosID && e.GetComponent<Patrol>() && e.GetComponent<Patrol>().canByPass && ! e.chasing))
                    HObyPass();
                else if (myCell.whoOn == CellStatus.Hidden)
                    ExitTurn();
                else X();
            }
            else X();
        }

        protected virtual void HEifPass()
        {

            if (canByPass)
            {
                // Same test as EOifPass, but for the patroller two cells ahead.
                if (board.AllEnemies.Exists(e => e.PosID == overNextCell.PosID && e.GetComponent<Patrol>() && e.GetComponent<Patrol>().canByPass && ! e.chasing))
                    HObyPass();
                else X();
            }
            else X();
        }

        protected override void ExitStep()
        {

            if (!mustTurnAround)
            {
                base.ExitStep();
            }
            else
            {
                mustTurnAround = false;
                // Sets Idle before turning, since the base finish of a step is skipped here.
                anim.SetBool("Idle", true);
                TurnAround();
            }
        }

        protected void ByPass(Cell target)
        {

            Vector3 v = target.transform.position;

            // Cell IDs differing by 20 or 2 shift the endpoint 1 unit along z or x, off the cell
            // centre; any other difference moves onto the target itself.
            if (myCell.PosID - nextCell.PosID == -20) v = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z + 1);
            else if (myCell.PosID - nextCell.PosID == 20) v = new Vector3(target.transform.position.x, target.transform.position.y, target.transform.position.z - 1);
            else if (myCell.PosID - nextCell.PosID == 2) v = new Vector3(target.transform.position.x + 1, target.transform.position.y, target.transform.position.z);
            else if (myCell.PosID - nextCell.PosID == -2) v = new Vector3(target.transform.position.x - 1, target.transform.position.y, target.transform.position.z);

            // StartStep gets the target when the move begins and ExitStep runs when it ends, so
            // mustTurnAround still applies to a bypass.
            iTween.MoveTo(gameObject, iTween.Hash(
                "position", v,
                "time", moveTime,
                "easetype", iTween.EaseType.linear,
                "delay", 0.3f,
                "onstart", "StartStep",
                "onstartparams", target,
                "onstarttarget", gameObject,
                "oncomplete", "ExitStep",
                "oncompletetarget", gameObject
            ));
        }

        void OnTriggerEnter(Collider other)
        {

            // Only bypassing patrollers mark bridges, and those marks are what O and HObyPass
            // test.
            if (canByPass && other.tag == "Bridge")
                other.GetComponent<Bridge>().OverMe = true;
        }

        void OnTriggerExit(Collider other)
        {
            if (canByPass && other.tag == "Bridge")
                other.GetComponent<Bridge>().OverMe = false;
        }
    }
}
