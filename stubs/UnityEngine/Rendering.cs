// Stand-in for Unity's rendering and animation components. There is no renderer: they hold their values.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public string sortingLayerName { get; set; } = "Default";
        public int sortingOrder { get; set; }
        /// <summary>
        /// This gives the same instance as sharedMaterial, while Unity's material getter gives each
        /// renderer its own copy.
        /// </summary>
        public Material material { get; set; } = new Material();
        public Material sharedMaterial { get => material; set => material = value; }
        /// <summary>
        /// True whenever the renderer is enabled and active; no camera is checked, unlike Unity.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> points = new List<Vector3> { Vector3.zero, Vector3.zero };
        public int positionCount { get => points.Count; set { while (points.Count < value) points.Add(Vector3.zero); if (points.Count > value) points.RemoveRange(value, points.Count - value); } }
        public void SetPosition(int index, Vector3 p) { positionCount = Math.Max(positionCount, index + 1); points[index] = p; }
        public Vector3 GetPosition(int index) => points[index];
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public int fontSize { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the first Camera found, tagged MainCamera or not, unlike Unity.
        /// </summary>
        public static Camera main => Object.FindObjectOfType<Camera>();
        public float orthographicSize { get; set; } = 6.4f;
        public Color backgroundColor { get; set; }
        public float aspect => (float)Screen.width / Screen.height;
        public Vector3 ScreenToWorldPoint(Vector3 p) =>
            transform.position + new Vector3((p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect, (p.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z);
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 d = p - transform.position;
            return new Vector3((d.x / (2f * orthographicSize * aspect) + 0.5f) * Screen.width, (d.y / (2f * orthographicSize) + 0.5f) * Screen.height, p.z);
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 p) => ScreenToWorldPoint(new Vector3(p.x * Screen.width, p.y * Screen.height, p.z));
    }

    /// Holds the parameters and the state that the game plays; no clips run.
    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public string CurrentState { get; private set; } = "";
        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public void Play(string stateName) { CurrentState = stateName; }
        public void Play(string stateName, int layer) => Play(stateName);
        public void Play(string stateName, int layer, float normalizedTime) => Play(stateName);
        /// <summary>
        /// Triggers stay set until ResetTrigger, because no transition ever consumes them.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values.Remove(name);
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => values.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        // The parameters that the controller asset declares.
        public AnimatorControllerParameter[] parameters =>
            (runtimeAnimatorController?.parameterNames ?? new string[0]).Select(n => new AnimatorControllerParameter { name = n }).ToArray();
        // The clip of the state last played (no clips run, so one clip named after the state).
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            CurrentState == "" ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = new AnimationClip { name = CurrentState } } };
    }

    public class RuntimeAnimatorController : Object
    {
        // Stand-in entry: the parameters the asset declares, set where the scene or prefab is built.
        public string[] parameterNames = new string[0];
    }

    public class AnimatorControllerParameter
    {
        public string name;
    }

    public class AnimationClip : Object { }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public void Play() => isPlaying = true;
        public void Play(bool withChildren) => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Stop(bool withChildren) => isPlaying = false;
        public void Clear() { }
        /// <summary>
        /// Pausing leaves isStopped true in this stub, while Unity reports a paused system as not
        /// stopped.
        /// </summary>
        public void Pause() => isPlaying = false;
    }
}
