namespace DG.Tweening
{
    /// <summary>
    /// Holds one tween so it can be completed or aborted in a chosen way.
    /// </summary>
    public class TweenWarpper
    {
        public Tween Tween;

        public static TweenWarpper Create(Tween tween)
        {
            var warpper = new TweenWarpper();
            warpper.Set(tween);
            return warpper;
        }

        public void Set(Tween tween)
        {
            Tween = tween;
        }

        /// <summary>
        /// Jumps the tween to its end; nothing happens when it is not playing.
        /// </summary>
        public void Complete(bool withCallback)
        {
            if (Tween == null || !Tween.IsPlaying())
            {
                return;
            }
            Tween.Complete(withCallback);
        }

        /// <summary>
        /// JustKill stops the tween where it is. The ForceComplete methods jump it to the end and
        /// keep only the callbacks they name. The tween is released afterwards.
        /// </summary>
        public void Abort(AbortMethod method)
        {
            if (Tween != null)
            {
                switch (method)
                {
                    case AbortMethod.JustKill:
                        Tween.Kill();
                        break;
                    case AbortMethod.ForceCompleteWithKillCallback:
                        Tween.OnComplete(null);
                        Tween.Kill(true);
                        break;
                    case AbortMethod.ForceCompleteWithOnCompleteCallback:
                        Tween.OnKill(null);
                        Tween.Kill(true);
                        break;
                    case AbortMethod.ForceCompleteWithOnCompleteAndOnKill:
                        Tween.Kill(true);
                        break;
                }
            }
            Tween = null;
        }
    }
}
