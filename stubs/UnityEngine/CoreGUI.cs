// Stand-in for Unity's immediate-mode GUI (the engine is not rebuilt): draws nothing, buttons are never pressed.
namespace UnityEngine
{
    public sealed class GUILayoutOption
    {
    }

    public static class GUILayout
    {
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return false;
        }
    }
}
