// Replacement for the DOTween plug-in: DOTween.To and the hidden runner that advances every live tween.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static DOTweenComponent _Runner;

        /// <summary>The runner, created on first use on a DontDestroyOnLoad GameObject.</summary>
        internal static DOTweenComponent Runner
        {
            get
            {
                if (_Runner == null)
                {
                    GameObject go = new GameObject("[DOTween]");
                    Object.DontDestroyOnLoad(go);
                    _Runner = go.AddComponent<DOTweenComponent>();
                }
                return _Runner;
            }
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float>(getter, setter, endValue, duration, Mathf.Lerp));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Add(new TweenerCore<Vector2>(getter, setter, endValue, duration, Vector2.Lerp));
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, Vector3.Lerp));
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(new TweenerCore<Color>(getter, setter, endValue, duration, Color.Lerp));
        }

        private static Tweener Add(Tweener tween)
        {
            Runner._Tweens.Add(tween);
            return tween;
        }
    }

    /// <summary>Advances all live tweens by Time.deltaTime once per frame and drops the killed ones.</summary>
    internal sealed class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tween> _Tweens = new List<Tween>();

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            // A copy, so callbacks may create or kill tweens while the frame is processed.
            Tween[] tweens = _Tweens.ToArray();
            for (int i = 0; i < tweens.Length; i++)
            {
                tweens[i].Advance(deltaTime);
            }
            _Tweens.RemoveAll(t => !t._bActive);
        }
    }
}
