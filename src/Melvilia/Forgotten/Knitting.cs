/*
 * Runs the knitting minigame as a three-step cycle driven by player buttons. Action1 waits for
 * KnittingAction2, Action2 waits for KnittingAction3, and Action3 waits for KnittingAction1. On
 * the right press the state advances, the animator stage is set, a motion sound plays, and a
 * cooldown starts during which no knitting input is read. Any other knitting button fires a
 * wrong-hand trigger and leaves the state unchanged. Back ends knitting and raises DoneKnitting.
 */
using Chinchillada.Foundation;
using DG.Tweening;
using Forgotten;
using UnityEngine;
using UnityEngine.Events;

namespace Melvilia.Forgotten
{
	public class Knitting : MonoBehaviour
	{
		[SerializeField] [DefaultAsset("ref_PlayerInput")] private PlayerReferenceAsset playerReference;
		[SerializeField] private Animator animator;
		
		[SerializeField] private float inputCooldown = 1.5f;

		[SerializeField] private CanvasGroup leftHand;
		[SerializeField] private CanvasGroup rightHand;
		[SerializeField] private float fadeDuration = 0.15f;
		private bool isPromptShown;

		public UnityEvent DoneKnitting;
		
		private string knittingAnimation = "KnitStage";
		private string knittingAction1 = "KnittingAction1";
		private string knittingAction2 = "KnittingAction2";
		private string knittingAction3 = "KnittingAction3";
		private string backAction = "Back";
		
		[Header("Audio")]
		[SerializeField] private AudioSourceComponent audMotionA;
		[SerializeField] private AudioSourceComponent audMotionB;
		[SerializeField] private AudioSourceComponent audMotionC;

		enum KnittingState
		{
			Action1,
			Action2,
			Action3,
		}
		
		/// <summary>
		/// Starting at Action3 makes KnittingAction1 the first expected press, which moves the
		/// cycle to Action1.
		/// </summary>
		private KnittingState currentKnittingState = KnittingState.Action3;

		private bool onCooldown;
		private float currentCooldownValue;

		private bool isKnitting;

		private void OnEnable()
		{
			// Each enable restarts the cycle and re-allows input after a Back.
			currentKnittingState = KnittingState.Action3;
			isKnitting = true;
		}

		private void Update()
		{
			// Back is checked before the cooldown, so it works mid-cooldown. It hides both prompts
			// and blocks further steps until the next enable.
			if (playerReference.Player.GetButtonDown(backAction))
			{
				isKnitting = false;
				RightHandInput(false);
				LeftHandInput(false);
				isPromptShown = false;
				
				DoneKnitting.Invoke();
			}

			// The cooldown counts up from zero. With inputCooldown 1.5 at 60 frames a second,
			// about 90 frames pass before input is read again.
			if (onCooldown)
			{
				currentCooldownValue += Time.deltaTime;
				if (currentCooldownValue > inputCooldown)
				{
					onCooldown = false;
				}
				return;
			}
			
			if (!isKnitting)
				return;
			
			switch (currentKnittingState)
			{
				case KnittingState.Action1:
					// Each state shows its prompt only once. isPromptShown is cleared on each
					// advance so the next state shows its own hand.
					if (!isPromptShown)
					{
						isPromptShown = true;
						LeftHandInput(true);
					}

					if (playerReference.Player.GetButtonDown(knittingAction2))
					{
						currentCooldownValue = 0;
						onCooldown = true;
						currentKnittingState = KnittingState.Action2;
						// The stage value is the enum index plus one: Action1 gives 1, Action2
						// gives 2, Action3 gives 3.
						animator.SetInteger(knittingAnimation, (int)currentKnittingState + 1);
						
						LeftHandInput(false);
						isPromptShown = false;
						
						audMotionB.InstantiatePlaySound();
					}
					else if(playerReference.Player.GetButtonDown(knittingAction1) || 
					        playerReference.Player.GetButtonDown(knittingAction3))
					{
						// Pressing the other knitting buttons here fires RightWrong. The state and
						// the cooldown are unchanged.
						animator.SetTrigger("RightWrong");
					}
					break;
				case KnittingState.Action2:
					if (!isPromptShown)
					{
						isPromptShown = true;
						RightHandInput(true);
					}

					if (playerReference.Player.GetButtonDown(knittingAction3))
					{
						currentCooldownValue = 0;
						onCooldown = true;
						currentKnittingState = KnittingState.Action3;
						animator.SetInteger(knittingAnimation, (int)currentKnittingState + 1);
						
						RightHandInput(false);
						isPromptShown = false;
						
						audMotionC.InstantiatePlaySound();
					}
					else if(playerReference.Player.GetButtonDown(knittingAction1) || 
					        playerReference.Player.GetButtonDown(knittingAction2))
					{
						// In Action2, KnittingAction1 or KnittingAction2 fires LeftWrong without
						// advancing.
						animator.SetTrigger("LeftWrong");
					}
					break;
				case KnittingState.Action3:
					if (!isPromptShown)
					{
						isPromptShown = true;
						RightHandInput(true);
					}

					if (playerReference.Player.GetButtonDown(knittingAction1))
					{
						currentCooldownValue = 0;
						onCooldown = true;
						currentKnittingState = KnittingState.Action1;
						animator.SetInteger(knittingAnimation, (int)currentKnittingState + 1);
						
						RightHandInput(false);
						isPromptShown = false;
						
						audMotionA.InstantiatePlaySound();
					}
					else if(playerReference.Player.GetButtonDown(knittingAction2) ||
					        playerReference.Player.GetButtonDown(knittingAction3))
					{
						animator.SetTrigger("LeftWrong");
					}
					break;
			}
		}

		/// <summary>
		/// Tweens the prompt's alpha to 1 when shown and to 0 when hidden, over fadeDuration.
		/// </summary>
		private void RightHandInput(bool show)
		{
			rightHand.DOFade(show ? 1 : 0, fadeDuration);
		}
		
		private void LeftHandInput(bool show)
		{
			leftHand.DOFade(show ? 1 : 0, fadeDuration);
		}
	}
}
