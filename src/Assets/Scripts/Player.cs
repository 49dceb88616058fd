/*
 * Moves the player one cell per playerTurn call and picks the action from what stands on the
 * target cell: walk, hide, push a box, take the mishka or the suit, enter an active teleport, or
 * attack enemies. It returns true when a move starts and false when it is refused. Animator bools
 * (Hidden, Push, Mishka, Attack) carry state from playerTurn to ExitStep, which clears them,
 * starts TakeThat for pickups or fires the teleport. GodMode comes from the suit, blocks taking
 * the mishka, and is dropped after an attack through LooseSSDress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;


namespace DollWar_EastFront
{
    public class Player: Character
    {
		[Header("                   Player part")]
		public AudioClip pushStep;
		public AudioClip clothSound;
		public AudioClip succesSound;
		public GameObject mishkaPrefab;
		public Transform muzzleMishka;
		public Material[] clothes;
		public SkinnedMeshRenderer rend;
		private Box currentBox;
        private Cell cellBehindBox;
		private List<BaseAI> enemies;
		public Cell[] playerTrace = new Cell[3];
		public GameObject littleMishka { get; private set; }

		public event Action ToGameOver;
		public bool GodMode { get; private set; }

		////////////////// PLAYER TURN ///////////////////////
		public bool playerTurn(Cell cell)
        {
			// Unity's overloaded bool test, so a destroyed player refuses every move.
			if (this)
			{
				switch (cell.whoOn)
				{
					case CellStatus.Empty:
						if (anim.GetBool("Hidden"))
						{
							// A bridge at the midpoint of the two cell IDs with OverMe set blocks
							// the move; from 44 to 46 the bridge with PosID 45 is checked.
							bool WallDetection = cell.MyBridges.Exists(b => b.PosID == ((PosID + cell.PosID) / 2) && b.OverMe);
							                   
							if (WallDetection)
								return false;
							else
							{
								anim.SetBool("Hidden", false);
								Step(cell, 0.8f, 0.3f, iTween.EaseType.linear);
								PlaySound(walkSound, 0.3f);
							}
						}
						else
						{
							Step(cell, 0.8f, 0, iTween.EaseType.linear);
							PlaySound(walkSound);
						}
						return true;

					case CellStatus.Hidden:
						bool hiddenWallDetection = cell.MyBridges.Exists(b => b.PosID == ((PosID + cell.PosID) / 2) && b.OverMe);
						if (hiddenWallDetection)
							return false;
						else
						{
							anim.SetBool("Hidden", true);
							Step(cell, 0.8f, 0);
							PlaySound(walkSound);
						}
						return true;

					case CellStatus.Box:
						// A hidden player can't push, collect, teleport or attack; only Empty and
						// Hidden cells accept a move while hidden.
						if (anim.GetBool("Hidden"))
							return false;

						int offset = PosID - cell.PosID;

						// Only a box exactly 2 or 20 IDs away can be pushed, and it lands the same
						// distance beyond: player 44, box 46, offset -2, landing cell 48.
						if (Mathf.Abs(offset) == 20 || Mathf.Abs(offset) == 2)
						{                                                                  // check box distation
							cellBehindBox = null;																			// and empty cell nex
							for (int i = 0; i < board.AllCells.Count; i++)
							{
								if (board.AllCells[i].PosID == cell.PosID - offset)
								{
									cellBehindBox = board.AllCells[i];
								}
							}

							// A missing or occupied landing cell refuses the push.
							if (cellBehindBox != null && cellBehindBox.whoOn == CellStatus.Empty)
							{

								currentBox = null;
								for (int i = 0; i < board.AllBoxes.Count; i++)
								{
									if (board.AllBoxes[i].PosID == cell.PosID)
									{
										currentBox = board.AllBoxes[i];
									}
								}

								// If no box object matches the cell ID, control falls through to
								// return false.
								if (currentBox)
								{
									currentBox.Step(cellBehindBox, 1.4f, 0.7f, iTween.EaseType.easeInQuad);
									PlaySound(currentBox.walkSound);

									// Push makes ExitStep skip its normal ending and pickup
									// checks.
									anim.SetBool("Push", true);
									Step(cell, 1.8f, 0);
									PlaySound(pushStep);
									return true;
								}
							}
							else return false;
						}
						return false;

					case CellStatus.Mishka:
						if (anim.GetBool("Hidden"))
							return false;

						// While wearing the suit the mishka can't be taken.
						if (GodMode)
							return false;
						else
						{
							anim.SetBool("Mishka", true);
							Step(cell, 0.8f, 0);
							PlaySound(walkSound);
						}
						return true;

					case CellStatus.Suit:
						if (anim.GetBool("Hidden"))
							return false;

						anim.SetBool("Mishka", true);
						// GodMode is on at once, before TakeThat calls DressUp and swaps the
						// material.
						GodMode = true;
						Step(cell, 0.8f, 0);
						PlaySound(walkSound);
						return true;

					case CellStatus.Teleport:
						if (anim.GetBool("Hidden"))
							return false;

						if (board.teleport.Activated == false)
							return false;
						else
						{
							Step(cell, 0.8f, 0);
							PlaySound(walkSound);
						}
						return true;

					case CellStatus.Enemy:
						if (anim.GetBool("Hidden"))
							return false;

						enemies = board.AllEnemies.FindAll(e => e.PosID == cell.PosID);
						// Any enemy in GodMode on the cell refuses the whole attack, checked
						// before any enemy is hit.
						for (int i = 0; i < enemies.Count; i++)
						{
							if (enemies[i].GodMode)
							{
								return false;
							}
						}

						for (int i = 0; i < enemies.Count; i++)
						{
							PlayerAttack(enemies[i], cell);
						}

						return true;
				}
				return false;
			}
			return false;
        }

		////////////////// PLAYER ATTACK /////////////////////
		public void PlayerAttack(Character target, Cell cell)
        {
			// With several enemies on one cell only the first call steps and plays the attack;
			// later calls only remove and kill.
			if (anim.GetBool("Attack") == false)
			{
				Step(cell, 0.8f, 0, iTween.EaseType.easeInQuint);
				anim.SetBool("Attack", true);
				PlaySound(attackSound);
			}

			// The target leaves the board's enemy list before its death starts.
			board.AllEnemies.Remove(target.GetComponent<BaseAI>());
			target.Death(delayTargetDeath);
			if (GodMode)
			{
				// One attack in the suit costs it: after 0.8s LooseSSDress toggles the player's
				// dress back and clears GodMode.
				Invoke("LooseSSDress", 0.8f);
			}

			
        }

		protected override void ExitStep()
        {
			// After a push only Push is swapped for Idle; base ExitStep, pickups and the teleport
			// run only after other steps.
			if (anim.GetBool("Attack"))
				anim.SetBool("Attack", false);

			if (anim.GetBool("Push"))
			{
				anim.SetBool("Push", false);
				anim.SetBool("Idle", true);
			}
			else
			{
				base.ExitStep();

				if (anim.GetBool("Mishka"))
					StartCoroutine("TakeThat");

				// Reaching the teleport cell teleports and completes the level.
				if (board.teleport != null && board.teleport.PosID == PosID)
				{													// Teleportation
					board.teleport.Teleportation();
					board.LevelComplete();
				}
			}
        }

		private IEnumerator TakeThat()
		{
			yield return new WaitForSeconds(0.5f);
			anim.SetBool("Mishka", false);

			// The reached cell decides: the mishka is destroyed and a small copy is parented to
			// muzzleMishka before the victory check, otherwise the suit is taken and the dress
			// toggled.
			if (board.mishka && board.mishka.PosID == PosID)
			{
				Destroy(board.mishka.gameObject);
				littleMishka =Instantiate(mishkaPrefab, muzzleMishka.position, muzzleMishka.rotation, muzzleMishka);
				PlaySound(succesSound);
				board.IsVictory();
			}	
			else
			if (board.suit && board.suit.PosID == PosID)
			{
				board.suit.DressUp();
				DressUp();
				PlaySound(clothSound);
			}
		}

		public void DressUp()
		{
			// Toggles: wearing clothes[0] switches to clothes[1] with GodMode on, any other
			// material returns to clothes[0] with GodMode off.
			if(clothes[0] == rend.sharedMaterial)			
			{
				rend.sharedMaterial = clothes[1];
				GodMode = true;
			}
			else
			{
				rend.sharedMaterial = clothes[0];
				GodMode = false;
			}
		}

		private void LooseSSDress()
		{
			DressUp();
			// If a Suit object is found, its material is toggled as well.
			Suit ss = FindObjectOfType<Suit>();
			if (ss)
			{
				ss.ChangeDress();
			}
		}

		protected override void ExitDeath()
		{                                             
			base.ExitDeath();   
			// ToGameOver is raised, then board.GameOver is unsubscribed so a later death does not
			// call it again.
			if (ToGameOver != null)
				ToGameOver();
			ToGameOver -= board.GameOver;
		}
	}
}
