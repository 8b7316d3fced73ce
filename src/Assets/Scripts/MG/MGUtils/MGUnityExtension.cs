/*
 * Extension helpers on Unity types that the global using makes visible everywhere: turning in 2D,
 * setting one Euler angle, checking for animator parameters, get-or-add components, array and
 * string membership, and setting slider and toggle values with their listeners silenced.
 */
global using MGUnityExtension;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace MGUnityExtension
{
    // Extension methods of the MG modules on the engine's types.
    public static class UnityExtension
    {
        // Turns the transform in the 2D plane so that its right axis points at the target.
        public static void LookAt2D(this Transform transform, Transform target)
        {
            // Atan2 measures from the x axis, so a target straight above gives 90 degrees.
            Vector3 dir = target.position - transform.position;
            transform.SetEulerAnglesZ(Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg);
        }

        public static void SetEulerAnglesZ(this Transform transform, float z)
        {
            // The angles are read and written back whole because the property returns a copy.
            Vector3 angles = transform.eulerAngles;
            transform.eulerAngles = new Vector3(angles.x, angles.y, z);
        }

        public static bool HasParameter(this Animator animator, string name)
        {
            return animator.parameters.Any(p => p.name == name);
        }

        public static T GetOrAddComponent<T>(this GameObject go) where T : Component
        {
            T component = go.GetComponent<T>();
            // The explicit != uses Unity's comparison, so a destroyed component counts as absent,
            // which ?? would not.
            return component != null ? component : go.AddComponent<T>();
        }

        public static bool Contains<T>(this T[] array, T item)
        {
            // Uses the element type's Equals; a null item matches a null entry.
            return System.Array.IndexOf(array, item) >= 0;
        }

        public static bool In(this string value, params string[] values)
        {
            // Uses ordinal string equality, so case matters: "a".In("A") is false.
            return values.Contains(value);
        }

        // Sets the value, running the listeners only when asked.
        public static void Set(this Slider slider, float value, bool sendCallback = true)
        {
            if (sendCallback)
            {
                slider.value = value;
                return;
            }
            // Swaps in an empty event for the assignment, then restores the original listeners, so
            // the change fires nothing.
            Slider.SliderEvent listeners = slider.onValueChanged;
            slider.onValueChanged = new Slider.SliderEvent();
            slider.value = value;
            slider.onValueChanged = listeners;
        }

        public static void Set(this Toggle toggle, bool value, bool sendCallback = true)
        {
            if (sendCallback)
            {
                toggle.isOn = value;
                return;
            }
            // The same swap as the slider version: listeners are removed for the assignment and
            // put back afterwards.
            Toggle.ToggleEvent listeners = toggle.onValueChanged;
            toggle.onValueChanged = new Toggle.ToggleEvent();
            toggle.isOn = value;
            toggle.onValueChanged = listeners;
        }
    }
}
