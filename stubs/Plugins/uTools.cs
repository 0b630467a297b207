// Stand-in for the uTools tween plug-in: while enabled, a tween moves its value from `from` to `to` over
// `duration` seconds of scaled time, and fires onFinished when a play reaches its end.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace uTools
{
    public enum EaseType { linear }
    public enum LoopStyle { Once }
    public enum PlayDirection { Reverse = -1, Forward = 1 }

    public abstract class uTweener : MonoBehaviour
    {
        public EaseType easeType;
        public LoopStyle loopStyle;
        public float duration = 1f;
        public UnityEvent onFinished = new UnityEvent();
        float factor;
        PlayDirection direction = PlayDirection.Forward;

        public void Play(PlayDirection dir)
        {
            direction = dir;
            enabled = true;
        }

        public void Reset()
        {
            factor = 0;
        }

        void Update()
        {
            factor = duration > 0 ? Mathf.Clamp01(factor + (int)direction * Time.deltaTime / duration) : (direction == PlayDirection.Forward ? 1 : 0);
            Apply(factor);
            if (direction == PlayDirection.Forward ? factor >= 1 : factor <= 0)
            {
                enabled = false;
                onFinished.Invoke();
            }
        }

        protected abstract void Apply(float t);
    }

    public class uTweenPosition : uTweener
    {
        public Vector3 from, to;

        protected override void Apply(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }

        public static uTweenPosition Begin(GameObject go, Vector3 from, Vector3 to, float duration)
        {
            var tween = go.GetComponent<uTweenPosition>() ?? go.AddComponent<uTweenPosition>();
            tween.from = from;
            tween.to = to;
            tween.duration = duration;
            tween.Reset();
            tween.Play(PlayDirection.Forward);
            return tween;
        }
    }

    public class uTweenScale : uTweener
    {
        public Vector3 from = Vector3.one, to = Vector3.one;

        protected override void Apply(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
    }

    // Tweens the colour of the Image or Text on its object.
    public class uTweenColor : uTweener
    {
        public Color from = Color.white, to = Color.white;

        protected override void Apply(float t) { GetComponent<Graphic>().color = Color.Lerp(from, to, t); }
    }
}
