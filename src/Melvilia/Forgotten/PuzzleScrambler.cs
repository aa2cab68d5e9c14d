/*
 * Repeatedly scatters part of this object's child pieces. Start records each child's position and
 * local rotation in shuffled order. While doScattering is set, every timeBetweenChange seconds all
 * pieces are restored, and the first maxScatterIndex pieces of the shuffled list are moved near
 * this object and spun about Y.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Melvilia.Forgotten
{
	[System.Serializable]
	public class PuzzlePiece
	{
		public Transform pieceTransform;
		public Vector3 startingPos;
		public Vector3 startingEulerAngles;
	}
	public class PuzzleScrambler : MonoBehaviour
	{
		[Range(0,1)]
		public float scatterFactor;
		public int maxScatterIndex;
		private int puzzleCount;
		private float currentTime = 0;
		public float timeBetweenChange = 2f;
		public bool doScattering = true;
		public List<Vector3> startPositions;
		
		public List<PuzzlePiece> pieces;

		private void OnValidate()
		{
		}

        private void Start()
        {
			puzzleCount = transform.childCount; 
			
			// collect the child transforms into a list
			
			List<Transform> children = new List<Transform>();
			
			for (int i = 0; i < puzzleCount; i++)
			{
				Transform child = transform.GetChild(i);
				
				children.Add(child);
			}
			
			// Drawing random indices from a shrinking list shuffles the pieces, so the scattered
			// ones form a random subset that stays fixed after Start.
			while (children.Count > 0)
			{
				var indexRandom = Random.Range(0, children.Count);
				
				var child = children[indexRandom];
				
				PuzzlePiece newPiece = new PuzzlePiece();
				
				newPiece.pieceTransform = child;
				newPiece.startingPos = child.position;
				newPiece.startingEulerAngles = child.localEulerAngles;
				
				pieces.Add(newPiece);
				
				children.RemoveAt(indexRandom);
			}
			
			// This first scatter uses the serialized maxScatterIndex, because Update has not yet
			// recomputed it.
			SetRandomPosition();
        }

        private void Update()
        {
	        // Recomputed every frame, even while scattering is off. For example, scatterFactor 0.3
	        // with 10 children gives 3 pieces.
	        maxScatterIndex = (int)(scatterFactor * transform.childCount);
			
			if(!doScattering) return;
			
			currentTime += Time.deltaTime;
			if(currentTime >= timeBetweenChange)
			{
				currentTime = 0;
				SetRandomPosition();
			}
        }

		private void SetRandomPosition()
		{
			foreach (var piece in pieces)
			{
				// Resetting every piece first means only the current subset stays displaced.
				piece.pieceTransform.position = piece.startingPos;
				piece.pieceTransform.localEulerAngles = piece.startingEulerAngles;
			}
			
			for (int i = 0; i < maxScatterIndex; i++)
			{
				var piece = pieces[i];
				
				// The offset stays within 0.5 units on X and Z around this object, with up to 0.01
				// units of height.
				var pos = Random.insideUnitCircle * 0.5f;
				var movedPos = new Vector3(pos.x, 0 + Random.Range(0f, 0.01f), pos.y);
				movedPos += transform.position;
				
				piece.pieceTransform.position = movedPos;
				
				var randomAngle = Random.Range(0f, 360f);
				
				piece.pieceTransform.localEulerAngles = new Vector3(piece.pieceTransform.localEulerAngles.x, randomAngle, piece.pieceTransform.localEulerAngles.z);
			}
		}
	}
}
