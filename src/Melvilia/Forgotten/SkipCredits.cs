/*
 * Lets the player speed up the credits timeline by holding Interact or pressing a pointer. The
 * first press fades in the prompt. While the prompt is shown and input is held, the timeline runs
 * at fastForwardSpeed, and release sets it back to normalSpeed. After hideFastForwardText seconds
 * with nothing held the prompt fades out, and fast-forward can no longer be applied until it is
 * shown again.
 */
using Forgotten;
using Rewired;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using DG.Tweening;

namespace Melvilia.Forgotten
{
	public class SkipCredits : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		[Header("General")]
		[SerializeField] private PlayerReferenceAsset playerReference;
		[SerializeField] private CanvasGroup inputPromptsCanvas;
		[SerializeField] private PlayableDirector director;
		
		[Header("Tweakable Values")]
		[SerializeField] private float hideFastForwardText = 3f;
		[SerializeField] private float normalSpeed = 1f;
		[SerializeField] private float fastForwardSpeed = 1.5f;
		[SerializeField] private float fadePromptsDuration = 0.25f;

		private bool isHoldingDownButton = false;
		private bool isButtonPromptShown = false;
		private float currentHideTextTimer = 0;

		private void Start() 
		{
			// Every speed change targets the first root playable of the director's graph.
			director.playableGraph.GetRootPlayable(0).SetSpeed(normalSpeed);
		}

		private void Update()
		{
            HandleInput();
			
			// The timer and fast-forward only run while the prompt is shown.
			if(!isButtonPromptShown)
				return;
				
            UpdateFastforwardTimer();
            UpdateFastforwardText();
		}

		private void HandleInput()
		{
			// Holding Interact resets the hide timer every frame, so the prompt stays visible
			// while the button is held.
			if(playerReference.Player.GetButton("Interact") && !isButtonPromptShown)
				ShowButtonPrompt();

			if(playerReference.Player.GetButton("Interact"))
			{
				currentHideTextTimer = 0;
				isHoldingDownButton = true;
			}
			
			// Releasing Interact restores normal speed whether or not the prompt is still shown.
			if(playerReference.Player.GetButtonUp("Interact"))
			{
				isHoldingDownButton = false;
				EndFastforwardCredits();
			}
		}

		private void UpdateFastforwardTimer()
		{
			if(isHoldingDownButton)
				DoFastforwardCredits();
		}

		private void UpdateFastforwardText()
		{
			if(isHoldingDownButton)
				return;
			
			// The hide timer counts only while nothing is held. With hideFastForwardText 3, the
			// prompt fades three seconds after the last release.
			currentHideTextTimer += Time.deltaTime;
			
			if(currentHideTextTimer >= hideFastForwardText)
				HideButtonPrompt();
		}

		private void DoFastforwardCredits()
		{
			director.playableGraph.GetRootPlayable(0).SetSpeed(fastForwardSpeed);
		}

		private void EndFastforwardCredits()
		{
			director.playableGraph.GetRootPlayable(0).SetSpeed(normalSpeed);
		}
		
		private void ShowButtonPrompt()
		{
			inputPromptsCanvas.DOFade(1, fadePromptsDuration);
			isButtonPromptShown = true;
			currentHideTextTimer = 0;
		}
		
		private void HideButtonPrompt()
		{
			inputPromptsCanvas.DOFade(0, fadePromptsDuration);
			isButtonPromptShown = false;
		}

		// mouse controls
        public void OnPointerDown(PointerEventData eventData)
        {
			// Pointer input does the same as Interact: it shows the prompt and marks the input as
			// held, and Update then applies the speed.
			if(!isButtonPromptShown)
				ShowButtonPrompt();

			currentHideTextTimer = 0;
			isHoldingDownButton = true;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
			isHoldingDownButton = false;
			EndFastforwardCredits();
        }
    }
}
