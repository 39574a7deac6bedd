/*
 * Positions two UI elements side by side with a gap so that the pair is centred on x = 0 in their
 * parent's local space, using each element's preferred width.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
	public class UICenterHelper 
	{
		public static void CenterImageWithText(Image img, Text text, float offset)
		{
            float textWidth = text.preferredWidth;
            float imgWidth = img.preferredWidth;
            float totalWidth = textWidth + imgWidth + offset;
            float beginToCenterOffset = -totalWidth * 0.5f;

			var imgPos = img.transform.localPosition;
			// For example, an image 40 wide, text 100 wide and an offset of 10 give a total of
			// 150. The image centre goes to -55 and the text x goes to -25.
			imgPos.x = beginToCenterOffset + imgWidth * 0.5f;
			img.transform.localPosition = imgPos;

			var textPos = text.transform.localPosition;
			// The text x is set at its start rather than its centre, so the pair lines up when the
			// text's pivot is on its left edge.
			textPos.x = beginToCenterOffset + imgWidth + offset;
			text.transform.localPosition = textPos;
		}

        public static void CenterTextWithText(Text textOne, Text textTwo, float offset)
        {
            float textOneWidth = textOne.preferredWidth;
            float textTwoWidth = textTwo.preferredWidth;
            float totalWidth = textOneWidth + textTwoWidth + offset;
            float beginToCenterOffset = -totalWidth * 0.5f;

            var textOnePos = textOne.transform.localPosition;
            textOnePos.x = beginToCenterOffset + textOneWidth * 0.5f;
            textOne.transform.localPosition = textOnePos;

            var textTwoPos = textTwo.transform.localPosition;
            textTwoPos.x = beginToCenterOffset + textOneWidth + offset;
            textTwo.transform.localPosition = textTwoPos;
        }
	}
}
