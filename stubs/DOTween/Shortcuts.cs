// Stand-in for DOTween's shortcut extensions (DOMove, DOScale, DORotate, DOJump, DOPath, DOShakePosition,
// DOColor, DOKill/DOPause/DOPlay): tweens whose target is the component they are called on.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public static class ShortcutExtensions
    {
        static Tweener Run(Component target, float duration, Action begin, Action<float> apply) =>
            new Tweener(begin, apply) { duration = duration, target = target };
        static Tweener To(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration) =>
            DOTween.Make(() => get(), v => set(v), end, duration, DOTween.Lerp, target);
        static Tweener To(Component target, Func<float> get, Action<float> set, float end, float duration) =>
            DOTween.Make(() => get(), v => set(v), end, duration, DOTween.Lerp, target);
        static Tweener To(Component target, Func<Color> get, Action<Color> set, Color end, float duration) =>
            DOTween.Make(() => get(), v => set(v), end, duration, DOTween.Lerp, target);

        /// <summary>
        /// Snapping is ignored here and in every other move and jump in this stub. In DOTween, true
        /// makes the tween snap its values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            To(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            To(t, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, endValue, duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            To(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) =>
            To(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            To(t, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) =>
            To(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            To(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Quaternion q0 = Quaternion.identity;
            Vector3 e0 = Vector3.zero;
            return Run(t, duration, () => { q0 = t.rotation; e0 = t.eulerAngles; }, f =>
            {
                switch (mode)
                {
                    case RotateMode.FastBeyond360: t.eulerAngles = DOTween.Lerp(e0, endValue, f); break;
                    case RotateMode.WorldAxisAdd: t.rotation = Quaternion.Euler(endValue * f) * q0; break;
                    case RotateMode.LocalAxisAdd: t.rotation = q0 * Quaternion.Euler(endValue * f); break;
                    default: t.rotation = Quaternion.Slerp(q0, Quaternion.Euler(endValue), f); break;
                }
            });
        }

        // Moves to endValue while hopping numJumps times, each a parabola jumpPower high.
        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            Jump(t, () => t.position, v => t.position = v, endValue, jumpPower, numJumps, duration);
        /// <summary>
        /// DOJump and DOLocalJump give a single Tweener here, while DOTween's versions return a
        /// Sequence.
        /// </summary>
        public static Tweener DOLocalJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false) =>
            Jump(t, () => t.localPosition, v => t.localPosition = v, endValue, jumpPower, numJumps, duration);
        static Tweener Jump(Transform t, Func<Vector3> get, Action<Vector3> set, Vector3 end, float power, int jumps, float duration)
        {
            Vector3 start = Vector3.zero;
            jumps = Math.Max(jumps, 1);
            return Run(t, duration, () => start = get(), f =>
            {
                float hop = f * jumps - (float)Math.Floor(f * jumps);
                Vector3 p = DOTween.Lerp(start, end, f);
                p.y += f >= 1f ? 0f : 4f * power * hop * (1f - hop);
                set(p);
            });
        }

        // Follows the waypoints from the current position at an even speed; CatmullRom curves through them.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            var pts = new List<Vector3>();
            var lengths = new List<float>();
            return Run(t, duration, () =>
            {
                var way = new List<Vector3> { t.position };
                way.AddRange(path);
                pts.Clear();
                pts.Add(way[0]);
                for (int i = 0; i + 1 < way.Count; i++)
                {
                    if (pathType == PathType.Linear) { pts.Add(way[i + 1]); continue; }
                    Vector3 p0 = way[Math.Max(i - 1, 0)], p1 = way[i], p2 = way[i + 1], p3 = way[Math.Min(i + 2, way.Count - 1)];
                    for (int s = 1; s <= Math.Max(resolution, 1); s++)
                    {
                        float u = s / (float)Math.Max(resolution, 1);
                        pts.Add(0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u) + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u)));
                    }
                }
                lengths.Clear();
                float total = 0f;
                lengths.Add(0f);
                for (int i = 1; i < pts.Count; i++) lengths.Add(total += (pts[i] - pts[i - 1]).magnitude);
            }, f =>
            {
                float d = f * lengths[lengths.Count - 1];
                int i = 1;
                while (i < pts.Count - 1 && lengths[i] < d) i++;
                if (pts.Count == 1) { t.position = pts[0]; return; }
                float seg = lengths[i] - lengths[i - 1];
                t.position = DOTween.Lerp(pts[i - 1], pts[i], seg > 0f ? Mathf.Clamp01((d - lengths[i - 1]) / seg) : 1f);
            });
        }

        // Shakes the local position in the XY plane, fading out, and puts it back at the end.
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f)
        {
            Vector3 start = Vector3.zero;
            // This stub takes a fresh random offset each frame and shrinks it linearly. DOTween's
            // DOShakePosition also has vibrato, randomness, snapping and fadeOut parameters, which
            // set how many shakes there are, how widely they spread and whether they fade.
            return Run(t, duration, () => start = t.localPosition,
                f => t.localPosition = f >= 1f ? start : start + (Vector3)(UnityEngine.Random.insideUnitCircle * strength * (1f - f))).SetEase(Ease.Linear);
        }

        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) =>
            To(r, () => r.color, c => r.color = c, endValue, duration);
        public static Tweener DOColor(this Graphic g, Color endValue, float duration) =>
            To(g, () => g.color, c => g.color = c, endValue, duration);

        // These act on the tweens whose target is this component, and answer how many they touched.
        public static int DOKill(this Component target, bool complete = false) => Tween.ForTarget(target, tw => tw.Kill(complete));
        public static int DOPause(this Component target) => Tween.ForTarget(target, tw => tw.Pause());
        public static int DOPlay(this Component target) => Tween.ForTarget(target, tw => tw.Play());
    }
}
