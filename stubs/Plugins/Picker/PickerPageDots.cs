// Replacement for the Picker plug-in: PickerPageDots, the page indicator of a PickerScrollRect (draws no dots).
using UnityEngine;

namespace Picker
{
    public class PickerPageDots : MonoBehaviour
    {
        /// <summary>Would rebuild one dot per page; nothing to build here.</summary>
        public void Init()
        {
        }
    }
}
