/*
 * Shows one text across two TextMeshPro fields as a two-page spread. Both fields hold the same
 * content; the left one shows odd page numbers and the right one shows the page after it.
 */
using Chinchillada.Foundation;
using TMPro;
using UnityEngine;

namespace Forgotten
{
    public class BookPageTurner : ChinchilladaBehaviour
    {
        string content;
        [Space]
        [SerializeField] TMP_Text leftSide;
        [SerializeField] TMP_Text rightSide;

        public void DisplayText(string text)
        {
            content = text;
            leftSide.text = content;
            rightSide.text = content;

            FirstPage();
        }

        /// <summary>
        /// Steps back one spread and clamps at page 1: left 5 goes to 3 with right 4, and left 3
        /// goes to 1 with right 2. A left page below 1 is reset to 1 without updating the right
        /// side.
        /// </summary>
        public void PreviousPage()
        {
            if (leftSide.pageToDisplay < 1)
            {
                leftSide.pageToDisplay = 1;
                return;
            }

            if (leftSide.pageToDisplay - 2 > 1)
            {
                leftSide.pageToDisplay = leftSide.pageToDisplay - 2;
            }
            else
            {
                leftSide.pageToDisplay = 1;
            }

            rightSide.pageToDisplay = leftSide.pageToDisplay + 1;
        }

        public void NextPage()
        {
            // Stops once the right page has reached the last page; with 6 pages, 5 and 6 is the
            // final spread.
            if (rightSide.pageToDisplay >= rightSide.textInfo.pageCount)
            {
                return;
            }

            // Unreached while the pages stay one apart: with 5 pages, 3 goes on to 5 and an empty 6.
            if (leftSide.pageToDisplay >= leftSide.textInfo.pageCount - 1)
            {
                leftSide.pageToDisplay = leftSide.textInfo.pageCount - 1;
                rightSide.pageToDisplay = leftSide.pageToDisplay + 1;
                return;
            }
            leftSide.pageToDisplay += 2;
            rightSide.pageToDisplay = leftSide.pageToDisplay + 1;
        }

        public void FirstPage()
        {
            leftSide.pageToDisplay = 1;
            rightSide.pageToDisplay = leftSide.pageToDisplay + 1;
        }
    }
}
