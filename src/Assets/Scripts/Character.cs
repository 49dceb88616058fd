/*
 * Shared base for board characters. It caches components in Start, moves one cell at a time
 * through iTween, and plays the death sequence. iTween calls StartStep and ExitStep by name on
 * this object, so subclass overrides decide what happens when each step starts and ends. ExitTurn
 * here only sets EndMyTurn, and subclasses extend it. Start must run before Step, Death or
 * PlaySound, because those use the components it fetches.
 */
using System.Collections;
using UnityEngine;
using DollWar_EastFront;
using DollWar_Second;

namespace DollWar_EastFront
{
	[RequireComponent(typeof(AudioSource))]
	[RequireComponent(typeof(Animator))]
	public class Character : Subject
	{
		[Header("                   Character part ")]
		public AudioClip walkSound;
		public AudioClip attackSound;
		public AudioClip deathSound;
		protected Animator anim;
		protected AudioSource sound;
		protected BoardManager board;
		private WaitForSeconds waitToIdle;
		public GameObject ShadowPrefab;
		protected SkinnedMeshRenderer meshRenderer;
		public Material deathMaterial;
		public float delayTargetDeath;
		private Material[] deathMaterials;

		public bool EndMyTurn
		{
			get;
			set;
		}

		public bool Dead
		{
			get;
			set;
		}

		public GameObject shadow
		{
			get;
			set;
		}

		/// <summary>
		/// Random.Range with integers returns 1 to 19, so dividing by 10 gives an idle delay of 0.1
		/// to 1.9 seconds. This staggers the idle animations between characters.
		/// </summary>
		public override void Start()
		{
			meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
			board = FindObjectOfType<BoardManager>();
			sound = GetComponent<AudioSource>();
			anim = GetComponent<Animator>();
			float period = Random.Range(1, 20) / 10f;
			waitToIdle = new WaitForSeconds(period);
			StartCoroutine("ToIdleAnimation");
		}

		protected virtual void ExitTurn()
		{
			EndMyTurn = true;
		}

		protected virtual void StartStep(Cell target)
		{
			anim.SetBool("Idle", false);
			iTween.LookTo(gameObject, target.transform.position, 0.5f);
		}

		protected virtual void ExitStep()
		{
			anim.SetBool("Idle", true);
			ExitTurn();
		}

		/// <summary>
		/// onstartparams hands the target cell to StartStep so it can face that cell.
		/// </summary>
		public virtual void Step(Cell target, float moveTime = 1.2f, float delay = 0, iTween.EaseType type = iTween.EaseType.linear)
		{
			iTween.MoveTo(gameObject, iTween.Hash("position", target.transform.position,
													"time", moveTime,
													"easetype", type,
													"delay", delay,
													"onstart", "StartStep",
													"onstarttarget", gameObject,
													"onstartparams", target,
													"oncomplete", "ExitStep",
													"oncompletetarget", gameObject));
		}

		/// <summary>
		/// After the delay, the character rises 10 units over 2 seconds, then ExitDeath deactivates
		/// it. The shadow is destroyed after the same delay.
		/// </summary>
		public virtual void Death(float delay = 0)
		{
			Dead = true;
			if(shadow)
			{
				Destroy(shadow.gameObject, delay);
			}
			iTween.MoveAdd(gameObject, iTween.Hash("amount", new Vector3(0, 10, 0),
													"time", 2f,
													"easetype", iTween.EaseType.linear,
													"delay", delay,
													"oncomplete", "ExitDeath",
													"oncompleteparams", delay,
													"oncompletetarget", gameObject));

			PlaySound(deathSound, delay);
			StartCoroutine("DeathSkin", delay);
		}

		protected virtual void ExitDeath()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// After the delay, every material slot gets deathMaterial. For the player, littleMishka is
		/// recoloured too; for anyone else, board.IsVictory is called.
		/// </summary>
		private IEnumerator DeathSkin(float delay)
		{
			yield return new WaitForSeconds(delay);
			if(meshRenderer.sharedMaterials.Length > 1)
			{
				deathMaterials = new Material[meshRenderer.sharedMaterials.Length];
				for(int i = 0; i < meshRenderer.sharedMaterials.Length; i++)
				{
					deathMaterials[i] = deathMaterial;
				}
				meshRenderer.sharedMaterials = deathMaterials;
			}
			else
			{
				meshRenderer.sharedMaterial = deathMaterial;
			}
			if(gameObject.tag == "Player")
			{
				GameObject littleMishka = gameObject.GetComponent<Player>().littleMishka;
				if (littleMishka)
				{
					littleMishka.GetComponent<MeshRenderer>().sharedMaterial = deathMaterial;
				}
			}
			else
			{
				board.IsVictory();
			}
		}

		/// <summary>
		/// The shadow is parented to this transform, so it moves with the character.
		/// </summary>
		public void Shadow()
		{
			if(ShadowPrefab)
			{
				shadow = Instantiate(ShadowPrefab, transform);
			}
		}

		/// <summary>
		/// A positive delay uses PlayDelayed. A zero delay with volume below 1 uses PlayOneShot at
		/// that volume. Every other case, including a negative delay, plays at the source's own
		/// volume and ignores the volume argument.
		/// </summary>
		protected void PlaySound(AudioClip clip, float delay = 0, float volume = 1)
		{
			sound.clip = clip;
			if(delay > 0)
			{
				sound.PlayDelayed(delay);
			}
			else if(delay == 0 && volume < 1)
			{
				sound.PlayOneShot(sound.clip, volume);
			}
			else
			{
				sound.Play();
			}
		}

		private IEnumerator ToIdleAnimation()
		{
			yield return waitToIdle;
			anim.SetBool("Idle", true);
		}
	}
}
