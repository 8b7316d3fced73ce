/*
 * Reads and sets a stretched RectTransform's top and bottom edges; the global using brings these
 * extensions into scope in every file.
 */
global using ExtensionMethods;

using UnityEngine;

namespace ExtensionMethods
{
    // The edges of a stretched RectTransform, as offsets from its anchors.
    public static class RectTransformExtensions
    {
        /// <summary>
        /// Top is stored negated in offsetMax.y, so a top of 10 is an offsetMax.y of -10.
        /// </summary>
        public static float GetTop(this RectTransform rt) => -rt.offsetMax.y;

        public static void SetTop(this RectTransform rt, float top) => rt.offsetMax = new Vector2(rt.offsetMax.x, -top);

        public static float GetBottom(this RectTransform rt) => rt.offsetMin.y;

        public static void SetBottom(this RectTransform rt, float bottom) => rt.offsetMin = new Vector2(rt.offsetMin.x, bottom);
    }
}
