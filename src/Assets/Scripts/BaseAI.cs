/*
 * Runs one grid enemy's turn on the board. EnemyTurn first tries to kill an adjacent enemy that
 * has a Dino component, then the player, and turns around if nothing usable lies ahead. Otherwise
 * it passes a two-letter lookahead to either the chase logic or the behaviour for the current move
 * mode. Cells ahead are found from myCell and the facing read from the y rotation, and
 * EventGenerator encodes each cell as one letter. Most paths end in ExitTurn, either directly or
 * after an animation or Invoke delay; ExitTurn marks the turn done and raises exitEnemyTurn.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace DollWar_EastFront
{
	/// <summary>
	/// Facing direction as read by MyLook. FindNextCell turns Back or Forward into a PosID step of
	/// 20, and Left or Right into a step of 2.
	/// </summary>
	public enum Sides
	{
		Back,
		Forward,
		Left,
		Right
	}

	public class BaseAI : Character
	{
		/// <summary>
		/// WhatOrder combines this with ActionMode into orderToExecute, and MainBehaviour uses it
		/// to pick the idle behaviour.
		/// </summary>
		public enum MoveMode
		{
			Lazy,
			Watchman,
			Patrol
		};

		public enum ActionMode
		{
			Simple,
			Shooter,
			Chaser
		};

		/// <summary>
		/// Set once in Awake to a value from 0 to 8, one value for each MoveMode and ActionMode
		/// pair.
		/// </summary>
		public int orderToExecute
		{
			get;
			set;
		}

		/// <summary>
		/// Set by SetAlert. On the next MainBehaviour call it is cleared and chasing is set
		/// instead.
		/// </summary>
		public bool alert
		{
			get;
			set;
		}

		/// <summary>
		/// While true, EnemyTurn calls Chase instead of MainBehaviour. LoseAim clears it.
		/// </summary>
		public bool chasing
		{
			get;
			set;
		}

		public Cell myCell
		{
			get;
			set;
		}

		/// <summary>
		/// Recomputed on every read from the current myCell and facing, so it follows any change to
		/// either.
		/// </summary>
		public Cell nextCell
		{
			get
			{
				return FindNextCell(myCell);
			}
		}

		/// <summary>
		/// The cell two steps ahead, or null when there is no cell ahead. It recomputes nextCell
		/// each time.
		/// </summary>
		public Cell overNextCell
		{
			get
			{
				if(nextCell != null)
				{
					return FindNextCell(nextCell);
				}
				return null;
			}
		}

		protected bool LookLeft
		{
			// Left means y strictly between 140 and 220 degrees. Angles in the gaps between the
			// four ranges, such as 50 or 135, match none of the four properties.
			get { return transform.rotation.eulerAngles.y % 360 > 140 && transform.rotation.eulerAngles.y % 360 < 220 || transform.rotation.eulerAngles.y % 360 < -140 && transform.rotation.eulerAngles.y % 360 > -220; }
		}
		protected bool LookRight
		{
			// Right means y within 40 degrees of zero: below 40 or above 330.
			get { return transform.rotation.eulerAngles.y % 360 < 40 && transform.rotation.eulerAngles.y % 360 > -40 || transform.rotation.eulerAngles.y % 360 < 370 && transform.rotation.eulerAngles.y % 360 > 330; }
		}
		protected bool LookBack
		{
			get { return transform.rotation.eulerAngles.y % 360 < 310 && transform.rotation.eulerAngles.y % 360 > 230 || transform.rotation.eulerAngles.y % 360 < -60 && transform.rotation.eulerAngles.y % 360 > -120; }
		}
		protected bool LookForward
		{
			get { return transform.rotation.eulerAngles.y % 360 < 130 && transform.rotation.eulerAngles.y % 360 > 60 || transform.rotation.eulerAngles.y % 360 < -240 && transform.rotation.eulerAngles.y % 360 > -310; }
		}

		/// <summary>
		/// Checks Left, Right and Forward in that order and returns Back for anything else. For
		/// example, y = 225 or y = 50 reads as Back.
		/// </summary>
		public Sides MyLook
		{
			get
			{
				if(LookLeft)
				{
					return Sides.Left;
				}
				else if(LookRight)
				{
					return Sides.Right;
				}
				else if(LookForward)
				{
					return Sides.Forward;
				}
				else
					return Sides.Back;
			}
		}

		[Header("                   Base Enemy Behaviour")]
		public bool GodMode;
		/// <summary>
		/// Raised at the end of ExitTurn. Attack unhooks board.OnNextEnemy from an enemy it kills.
		/// </summary>
		public event Action exitEnemyTurn;
		public MoveMode moveMode;
		public ActionMode actionMode;
		public float moveTime;
		public float delayToMove;
		public float delayAttackSound;
		public AudioClip turnSound;
		protected bool attacking;

		[Header("                   If Chaser")]
		public AudioClip alertSound;
		public GameObject alertPrefab;
		public Transform muzzleAlert;

		/// <summary>
		/// Runs in Awake so that orderToExecute is derived from the inspector modes before any
		/// Start.
		/// </summary>
		private void Awake()
		{
			WhatOrder();
		}

		public override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// The target dies after delayTargetDeath. An Enemy-tagged target is also removed from
		/// board.AllEnemies and unhooked, and the turn ends one second later. For any other target
		/// this method does not end the turn.
		/// </summary>
		public virtual void Attack(Character target)
		{
			PlaySound(attackSound, delayAttackSound, 1);
			anim.SetBool("Attack", true);
			target.Death(delayTargetDeath);
			Invoke("DeactivateAttack", 0.5f);
			if(target.gameObject.tag == "Enemy")
			{
				board.AllEnemies.Remove(target.GetComponent<BaseAI>());
				target.GetComponent<BaseAI>().exitEnemyTurn -= board.OnNextEnemy;
				Invoke("AfterAttack", 1);
			}
		}

		private void DeactivateAttack()
		{
			anim.SetBool("Attack", false);
		}

		protected void AfterAttack()
		{
			ExitTurn();
		}

		/// <summary>
		/// Joins the two mode names into a key; for example, Patrol with Shooter gives
		/// "PatrolShooter", which maps to 2. All nine combinations are covered.
		/// </summary>
		private void WhatOrder()
		{
			// Группа "Движение"
			string move;

			if(moveMode == MoveMode.Lazy)
			{
				move = "Lazy";
			}
			else if(moveMode == MoveMode.Watchman)
			{
				move = "Watchman";
			}
			else
			{
				move = "Patrol";
			}

			// Группа "Действия"
			string action;

			if(actionMode == ActionMode.Simple)
			{
				action = "Simple";
			}
			else if(actionMode == ActionMode.Shooter)
			{
				action = "Shooter";
			}
			else
			{
				action = "Chaser";
			}

			switch(move + action)
			{
				case "LazyChaser":
					orderToExecute = 6;
					break;
				case "WatchmanChaser":
					orderToExecute = 5;
					break;
				case "PatrolChaser":
					orderToExecute = 3;
					break;
				case "LazyShooter":
					orderToExecute = 0;
					break;
				case "WatchmanShooter":
					orderToExecute = 1;
					break;
				case "PatrolShooter":
					orderToExecute = 2;
					break;
				case "LazySimple":
					orderToExecute = 8;
					break;
				case "WatchmanSimple":
					orderToExecute = 7;
					break;
				case "PatrolSimple":
					orderToExecute = 4;
					break;
			}
		}

		/// <summary>
		/// A candidate neighbour must have the offset PosID and must also list firstCell's PosID in
		/// its ListChainedCells, so an unlinked neighbour yields null. Example: facing Forward from
		/// PosID 42, it looks for PosID 62 chained to 42.
		/// </summary>
		private Cell FindNextCell(Cell firstCell)
		{
			switch(MyLook)
			{
				case Sides.Back:
					return board.AllCells.Find(c => c.PosID == firstCell.PosID - 20 && c.ListChainedCells.Exists(e => e == firstCell.PosID)); 
				case Sides.Forward:
					return board.AllCells.Find(c => c.PosID == firstCell.PosID + 20 && c.ListChainedCells.Exists(e => e == firstCell.PosID)); 
				case Sides.Left:
					return board.AllCells.Find(c => c.PosID == firstCell.PosID - 2 && c.ListChainedCells.Exists(e => e == firstCell.PosID)); 
				case Sides.Right:
					return board.AllCells.Find(c => c.PosID == firstCell.PosID + 2 && c.ListChainedCells.Exists(e => e == firstCell.PosID)); 
				default:
					return null;
			}
		}

		/// <summary>
		/// If the Attack animation flag is still on, the move is treated as part of an attack. It
		/// sets attacking so that ExitStep skips its turn logic; otherwise idle is turned off and
		/// the walk sound plays.
		/// </summary>
		protected override void StartStep(Cell target)
		{
			iTween.LookTo(gameObject, target.transform.position, 0.5f);
			if(anim.GetBool("Attack"))
			{
				attacking = true;
			}
			else
			{
				anim.SetBool("Idle", false);
				PlaySound(walkSound, delayToMove, 1);
			}
		}

		/// <summary>
		/// After a chase step, the chase continues only if playerTrace[2] is not Hidden and
		/// playerTrace[1] is orthogonally adjacent. Example: with myCell at 42 and trace[1] at 44
		/// the difference is 2, so the enemy faces the player and ends its turn; any other case
		/// calls LoseAim.
		/// </summary>
		protected override void ExitStep()
		{
			anim.SetBool("Idle", true);
			if(!attacking)
			{
				if(chasing)
				{
					if(board.player.playerTrace[2].whoOn == CellStatus.Hidden)
					{
						LoseAim();
					}
					else
					{
						if(Mathf.Abs(board.player.playerTrace[1].PosID - myCell.PosID) == 2 || Mathf.Abs(board.player.playerTrace[1].PosID - myCell.PosID) == 20)
						{
							iTween.LookTo(gameObject, board.player.playerTrace[1].transform.position, 0.5f);
							ExitTurn();
						}
						else
						{
							LoseAim();
						}
					}
				}
				else
				{
					ExitTurn();
				}
			}
			else
			{
				attacking = false;
			}
		}

		/// <summary>
		/// The base call sets EndMyTurn before listeners run, so handlers already see the turn as
		/// finished.
		/// </summary>
		protected override void ExitTurn()
		{
			base.ExitTurn();
			if(exitEnemyTurn != null)
			{
				exitEnemyTurn();
			}
		}

		/// <summary>
		/// An "E" ahead means a melee attack. A Shooter with an empty cell ahead and an enemy
		/// beyond it ("OE") attacks at range. Only enemies with a Dino component count, and true
		/// tells EnemyTurn an attack has started.
		/// </summary>
		public virtual bool CanKillEnemy()
		{
			string step = EventGenerator(nextCell);
			BaseAI enemy = null;

			if(step == "E")
			{
				enemy = board.AllEnemies.Find(e => e.PosID == nextCell.PosID);
				if(enemy && enemy.GetComponent<Dino>())
				{
					Attack(enemy);
					return true;
				}
			}
			else if(step == "O" && actionMode == ActionMode.Shooter)
			{
				step += EventGenerator(overNextCell);
				if(step == "OE")
				{
					enemy = board.AllEnemies.Find(e => e.PosID == overNextCell.PosID);
					if(enemy && enemy.GetComponent<Dino>())
					{
						Attack(enemy);
						return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Same pattern as CanKillEnemy, but for the player. A player in GodMode encodes as "H", so
		/// it never matches.
		/// </summary>
		public bool CanKillPlayer()
		{
			string step = EventGenerator(nextCell);

			if(step == "P")
			{
				Attack(board.player);
				return true;
			}
			else if(step == "O" && actionMode == ActionMode.Shooter)
			{
				step += EventGenerator(overNextCell);
				if(step == "OP")
				{
					Attack(board.player);
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// True only for a Chaser that is not yet chasing and sees an empty cell ahead with the
		/// player beyond it ("OP"). It does not set alert itself.
		/// </summary>
		public bool CanAlert()
		{
			if(actionMode == ActionMode.Chaser && !chasing)
			{
				string step = EventGenerator(nextCell);
				step += EventGenerator(overNextCell);
				if(step == "OP")
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The target y is (y + 180) mod 360; for example, 270 becomes 90. ExitOverTurn runs when
		/// the rotation finishes.
		/// </summary>
		protected virtual void TurnAround()
		{
			PlaySound(turnSound, 0, 1);
			iTween.RotateTo(gameObject, iTween.Hash("rotation", new Vector3(0, Mathf.Abs((transform.rotation.eulerAngles.y + 180) % 360), 0),
													"time", 0.5f,
													"easetype", iTween.EaseType.linear,
													"oncomplete", "ExitOverTurn",
													"oncompletetarget", gameObject));
		}

		/// <summary>
		/// Snaps to an exact right angle so that the Look ranges and FindNextCell read a clean
		/// facing, then ends the turn.
		/// </summary>
		private void ExitOverTurn()
		{
			if(LookBack)
			{
				transform.rotation = Quaternion.Euler(0, 270, 0);
			}
			else if(LookForward)
			{
				transform.rotation = Quaternion.Euler(0, 90, 0);
			}
			else if(LookLeft)
			{
				transform.rotation = Quaternion.Euler(0, 180, 0);
			}
			else if(LookRight)
			{
				transform.rotation = Quaternion.Euler(0, 0, 0);
			}
			ExitTurn();
		}

		/// <summary>
		/// O means empty, P means the player (unless in GodMode), H means hidden or a GodMode
		/// player, E means an enemy, and X means no cell or any other status. Callers join two
		/// results to describe the next cell and the one after it.
		/// </summary>
		protected string EventGenerator(Cell cell)
		{
			if(cell)
			{
				switch(cell.whoOn)
				{
					case CellStatus.Empty:
						return "O";
					case CellStatus.Player:
						if(!board.player.GodMode)
						{
							return "P";
						}
						return "H";
					case CellStatus.Hidden:
						return "H";
					case CellStatus.Enemy:
						return "E";
					default:
						return "X";
				}
			}
			return "X";
		}
		// ----------------------------------- ПОВЕДЕНИЕ ВРАГОВ ------------------------------
		public void EnemyTurn()
		{
			if(CanKillEnemy())
			{
				return;
			}
			if(CanKillPlayer())
			{
				return;
			}

			// X ahead means there is no linked cell or the status is unusable, so the enemy turns
			// around instead of moving.
			string step = EventGenerator(nextCell);
			if(step == "X")
			{
				TurnAround();
				return;
			}

			step += EventGenerator(overNextCell);

			if(chasing)
			{
				Chase();
			}
			else
				MainBehaviour(step);
		}

		/// <summary>
		/// A pending alert from an earlier turn takes priority over the move mode.
		/// </summary>
		private void MainBehaviour(string sum)
		{
			if(alert)
			{
				ChaserBehaviour();
			}
			else
			{
				switch (moveMode)
				{
					case MoveMode.Lazy:
						LazyBehaviour();
						break;
					case MoveMode.Watchman:
						WatchmanBehavior();
						break;
					case MoveMode.Patrol:
						PatrolBehaviour(sum);
						break;
					default:
						break;
				}
			}
		}

		private void LazyBehaviour()
		{
			ExitTurn();
		}

		/// <summary>
		/// A watchman turns around on every idle turn.
		/// </summary>
		private void WatchmanBehavior()
		{
			TurnAround();
		}

		private void ShooterBehaviour()
		{
			Attack(board.player);
		}

		/// <summary>
		/// The base version only ends the turn; sum carries the two-cell lookahead for overrides.
		/// </summary>
		protected virtual void PatrolBehaviour(string sum)
		{
			ExitTurn();
		}

		/// <summary>
		/// Turns a pending alert into a chase and takes the first step straight ahead.
		/// </summary>
		private void ChaserBehaviour()
		{
			if(!alert)
			{
				SetAlert();
			}
			else
			{
				alert = false;
				chasing = true;
				FirstStep();
			}
		}

		/// <summary>
		/// Follows the player's trace only if the player is not in GodMode, playerTrace[2] is
		/// empty, and it differs from myCell by 2 or 20 in PosID.
		/// </summary>
		private void Chase()
		{
			if(!board.player.GodMode && board.player.playerTrace[2].whoOn == CellStatus.Empty)
			{
				if(Mathf.Abs(board.player.playerTrace[2].PosID - myCell.PosID) == 2 || Mathf.Abs(board.player.playerTrace[2].PosID - myCell.PosID) == 20)
				{
					ChaseStep();
				}
				else
				{
					LoseAim();
				}
			}
			else
			{
				LoseAim();
			}
		}
		// ------------------------------------------------------------------------------
		protected virtual void FirstStep()
		{
			// Moves only into an existing empty cell; otherwise the chase is dropped.
			if(nextCell && nextCell.whoOn == CellStatus.Empty)
			{
				Step(nextCell, moveTime);
			}
			else
			{
				LoseAim();
			}
		}

		protected virtual void ChaseStep()
		{
			Step(board.player.playerTrace[2], moveTime);
		}

		/// <summary>
		/// DeactivateAlert ends the turn after 0.5 seconds, and the alert is consumed on the next
		/// turn.
		/// </summary>
		public virtual void SetAlert()
		{
			alert = true;
			PlaySound(alertSound);
			anim.SetBool("Alert", true);
			Invoke("DeactivateAlert", 0.5f);
		}

		private void DeactivateAlert()
		{
			anim.SetBool("Alert", false);
			ExitTurn();
		}

		/// <summary>
		/// Spawns alertPrefab at muzzleAlert under the board and removes it after 2 seconds. With a
		/// Hidden cell ahead, a non-patrol enemy turns around; in every other case the turn ends
		/// after one second.
		/// </summary>
		protected virtual void LoseAim()
		{
			chasing = false;
			Destroy(Instantiate(alertPrefab, muzzleAlert.position, alertPrefab.transform.rotation, board.transform), 2);
			if(nextCell && nextCell.whoOn == CellStatus.Hidden)
			{
				if(moveMode == MoveMode.Patrol)
				{
					Invoke("ExitTurn", 1);
				}
				else
				{
					TurnAround();
				}
			}
			else
			{
				Invoke("ExitTurn", 1);
			}
		}
	}
}
