/*
 * Classifies a point against a rectangle with a 3-pixel tolerance. The width and height parameters
 * are compared as right and bottom edge coordinates, not as sizes. OnBorder tests the vertical
 * edges first, then the horizontal ones, then the interior.
 */
using System;

namespace Free_Snipping_Tool.Classes.TextEntry
{
    public class RectangleExtensions
    {
        /// <summary>
        /// With left 10, width 100 and y inside, x 98 is within 3 of 100, so ResizeHorizontal. A
        /// corner point gives ResizeHorizontal too, since that test comes first.
        /// </summary>
        public static ActionType OnBorder(int x, int y, int left, int top, int width, int height)
        {
            if ((RectangleExtensions.Equals(x, left) || Equals(x, width)) && RectangleExtensions.IsInRectangle(x, y, left, top, width, height))
            {
                return ActionType.ResizeHorizontal;
            }
            if ((RectangleExtensions.Equals(y, top) || Equals(y, height)) && RectangleExtensions.IsInRectangle(x, y, left, top, width, height))
            {
                return ActionType.ResizeVertical;
            }
            if (RectangleExtensions.IsInRectangle(x, y, left, top, width, height))
            {
                return ActionType.Move;
            }
            return ActionType.None;
        }

        /// <summary>
        /// Because the tolerance excludes the edge bands, x must be above left+3 and below width-3,
        /// and the same holds for y.
        /// </summary>
        public static bool IsInRectangleNotOnBorder(int x, int y, int left, int top, int width, int height)
        {
            return !RectangleExtensions.Equals(x, left) && !RectangleExtensions.Equals(x, width) && x > left && x < width && !RectangleExtensions.Equals(y, top) && !RectangleExtensions.Equals(y, height) && y > top && y < height;
        }

        public static bool IsInRectangle(int x, int y, int left, int top, int width, int height)
        {
            return x >= left && x <= width && y >= top && y <= height;
        }

        /// <summary>
        /// True when num1 is within 3 of num2, inclusive: Equals(13,10) is true and Equals(14,10)
        /// false. Unqualified calls in this class resolve to this overload.
        /// </summary>
        private static bool Equals(int num1, int num2)
        {
            if (num1 >= num2 - 3)
            {
                return num1 <= num2 + 3;
            }
            return false;
        }
    }
}
