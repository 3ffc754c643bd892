/*
 * Ways to end a tween: kill it, or force-complete it with the kill callback, the complete callback
 * or both.
 */
namespace DG.Tweening
{
    public enum AbortMethod
    {
        JustKill,
        ForceCompleteWithKillCallback,
        ForceCompleteWithOnCompleteCallback,
        ForceCompleteWithOnCompleteAndOnKill,
    }
}
