/*
 * Lets a designer recolor two groups of walls and toggle two groups of decorations from inspector
 * fields. UpdateWalls applies each side's material to every wall's MeshRenderer and skips a side
 * whose material is unset. UpdateDecorations sets each decoration active to match its group's
 * toggle.
 */
using UnityEngine;

namespace Melvilia.Forgotten
{
    public class WallEditor : MonoBehaviour
    {
        // Accessible variables for easy tweaking
        public GameObject[] sideAWalls;
        public GameObject[] sideBWalls;

        public GameObject[] lowerDecorations;
        public GameObject[] upperDecorations;

        public Material wallColorA;
        public Material wallColorB;

        public bool turnOnLowerDecorations;
        public bool turnOnUpperDecorations;

        public void UpdateWalls()
        {
            if (wallColorA != null) UpdateWallColor(sideAWalls, wallColorA);
            if (wallColorB != null) UpdateWallColor(sideBWalls, wallColorB);
        }

        public void UpdateDecorations()
        {
            // Unlike the wall colors, neither array is null-checked, and every element must be
            // assigned.
            foreach (GameObject decoration in lowerDecorations)
                decoration.SetActive(turnOnLowerDecorations);
            
            foreach (GameObject decoration in upperDecorations)
                decoration.SetActive(turnOnUpperDecorations);
        }

        private static void UpdateWallColor(GameObject[] walls, Material color)
        {
            foreach (GameObject wall in walls)
            {
                // Each wall must carry a MeshRenderer; otherwise the assignment below throws.
                MeshRenderer wallRenderer = wall.GetComponent<MeshRenderer>();
                wallRenderer.material = color;
            }
        }
    }
}
