// Stand-in for the maker's plug-in kit (ABIPlugins): popups that find or create themselves and keep PopupManager's
// stack, find-or-create singletons, and the cross-promotion ads manager with its remote config (here: its defaults;
// there is no ads server).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ABIPlugins
{
    public abstract class BasePopup : MonoBehaviour
    {
        // overlay: the dimmed backdrop behind the popup; with no renderer it changes nothing.
        public virtual void Show(Action onShown = null, bool overlay = false, Action onHidden = null)
        {
            hidden = onHidden;
            closed = false;
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            PopupManager.Instance.Push(this);
            onShown?.Invoke();
        }

        /// Hides the popup and destroys it once its hide is done: the next Instance is a new one, made from its prefab,
        /// so a callback that shows the same popup type again gets the new one.
        public virtual void Hide(Action onHidden = null)
        {
            PopupManager.Instance.Remove(this);
            gameObject.SetActive(false);
            closed = true;
            Action then = hidden;
            hidden = null;
            then?.Invoke();
            onHidden?.Invoke();
            if (closed) Destroy(gameObject);
        }

        Action hidden;
        internal bool closed;
    }

    public class SingletonPopup<T> : BasePopup where T : MonoBehaviour
    {
        static T instance;

        /// The scene's popup (shown or not, but not one hidden), else a new one made from its prefab "Popups/<T>" or blank.
        public static T Instance
        {
            get
            {
                if (instance == null || (instance as BasePopup).closed)
                    instance = FindObjectsOfType<T>(true).FirstOrDefault(p => !(p as BasePopup).closed) ?? Create();
                return instance;
            }
        }

        static T Create()
        {
            string path = "Popups/" + typeof(T).Name;
            if (Resources.Prefabs.ContainsKey(path)) return Instantiate(Resources.Load<GameObject>(path)).GetComponent<T>();
            var go = new GameObject(typeof(T).Name) { placeholder = true };
            go.SetActive(false);
            T popup = go.AddComponent<T>();
            EngineLoop.FillInspectorFields(new[] { go });
            return popup;
        }
    }

    public class PopupManager
    {
        static PopupManager instance;
        readonly Stack<BasePopup> stack = new Stack<BasePopup>();

        public static PopupManager Instance => instance ?? (instance = new PopupManager());

        /// The popups shown, the last shown on top; popups of an unloaded scene drop out.
        public Stack<BasePopup> popupStacks
        {
            get
            {
                if (stack.Any(p => p == null))
                {
                    BasePopup[] live = stack.Where(p => p != null).Reverse().ToArray();
                    stack.Clear();
                    foreach (BasePopup p in live) stack.Push(p);
                }
                return stack;
            }
        }

        internal void Push(BasePopup popup)
        {
            Remove(popup);
            stack.Push(popup);
        }

        internal void Remove(BasePopup popup)
        {
            if (!stack.Contains(popup)) return;
            BasePopup[] rest = stack.Where(p => p != popup).Reverse().ToArray();
            stack.Clear();
            foreach (BasePopup p in rest) stack.Push(p);
        }

        /// Popups are made when first asked for.
        public void Preload() { }

        /// Hides the top popup; false when none is shown.
        public bool SequenceHidePopup()
        {
            if (popupStacks.Count == 0) return false;
            stack.Peek().Hide();
            return true;
        }
    }

    public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;
        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                    if (instance == null)
                    {
                        var go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        instance = go.AddComponent<T>();
                    }
                }
                return instance;
            }
        }
    }

    public class CrossAdsConfig
    {
        public float[] combatPowerPvPRanges = { 90000, 127000, 147000, 161000 };
        public int bonusShipLimitMax = 3;
        public int timeDelayVideoDoubleGold = 300;
        public bool offCountSaveMe;
        public float minDropBonusDuration = 6f;
    }

    public class CrossAdsManager : Singleton<CrossAdsManager>
    {
        public CrossAdsConfig Config { get; } = new CrossAdsConfig();
        public bool FloatAdsShown { get; private set; }
        public void ShowFloatAds() => FloatAdsShown = true;
        public void HideFloatAds() => FloatAdsShown = false;
    }

    /// The "more games" popup of the cross-promotion: nothing to list offline.
    public class MoreAdsControllerPopup : SingletonPopup<MoreAdsControllerPopup> { }
}
