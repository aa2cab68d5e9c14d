/*
 * Seats the player at a computer. Interacting opens the mail interface, pushes the input groups,
 * disables look and glides the camera and body to set poses. The mail controller's unfocus event
 * glides the camera back to the player's head; only once that tween completes are the input groups
 * popped and look restored. OnEnable wires both listeners and sets the return target.
 */
using System;
using Chinchillada.Foundation;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;

namespace Forgotten.MailSystem
{
    public class ComputerController : ChinchilladaBehaviour
    {
        private const string ComponentGroup = "Components";

        [SerializeField, FindComponent(SearchStrategy.InScene)] private MailController mailController;

        [SerializeField, FindComponent(SearchStrategy.InScene)] private PlayerController player;
        [SerializeField] private InputSo[] inputGroupSo;

        private const string LerpGroup = "Lerps";
        [SerializeField] private LerpInfo playerToComputer;
        [SerializeField] private LerpInfo cameraToComputer;
        [SerializeField] private LerpInfo cameraToPlayer;

        [FindComponent(SearchStrategy.InChildren)]
        [SerializeField] private Interactable interactable;

        
        private void OnEnable()
        {
            mailController.onUnfocusMailSystem.AddListener(OnUnfocusMailCB);
            interactable.interactEvent.AddListener(OnInteractCb);
            // A Transform reference is stored, so the head's position is read when the return lerp
            // is built, not at enable time.
            cameraToPlayer.target = player.headPosition;
        }
        
        private void OnDisable()
        {
            mailController.onUnfocusMailSystem.RemoveListener(OnUnfocusMailCB);
            interactable.interactEvent.RemoveListener(OnInteractCb);
        }

        private void OnInteractCb()
        {
            mailController.EnterMailInterface();
            inputGroupSo.Push(this);
            // Look is off while seated, so it does not turn the body against the glide.
            player.PlayerLook.enabled = false;
            Lerp(player.playerCamera.transform, cameraToComputer);
            Lerp(player.transform, playerToComputer);
            // Disabling the interactable blocks a second interaction while seated; OnUnfocusMailCB
            // re-enables it at once, before the glide back ends.
            interactable.enabled = false;
        }

        private void OnUnfocusMailCB()
        {
            Lerp(player.playerCamera.transform, cameraToPlayer).onComplete += () =>
            {
                inputGroupSo.Pop(this);
                player.PlayerLook.enabled = true;
            };
            interactable.enabled = true;
        }

        /// <summary>
        /// Rotation and movement are joined so they run together over one duration, and the ease
        /// applies to the whole sequence. Target values are read from the target transform at the
        /// moment this is called.
        /// </summary>
        private Sequence Lerp(Transform movingTransform, LerpInfo info)
        {
            var sequence = DOTween.Sequence();
            sequence.Append(movingTransform.DORotate(info.target.eulerAngles, info.duration))
                .Join(movingTransform.DOMove(info.target.position, info.duration))
                .SetEase(info.ease);
            return sequence;
        }

        /// <summary>
        /// Per-move settings: target pose, duration in seconds (default 1) and ease (default
        /// linear).
        /// </summary>
        [Serializable]
        private class LerpInfo
        {
            public Transform target;
            public float duration = 1f;
            public Ease ease = Ease.Linear;
        }
    }
}
