// Replacement for the SuperBlur plug-in: the base component subclasses call Blur on (no blur is computed).
using UnityEngine;

namespace SuperBlur
{
    public class SuperBlurBase : MonoBehaviour
    {
        /// <summary>Would blur source into destination on the GPU; nothing is rendered here, so it leaves both as they are.</summary>
        protected void Blur(RenderTexture source, RenderTexture destination)
        {
        }
    }
}
