// Replacement for the Picker plug-in: PickerScrollRect, the paged scroll view (plain ScrollRect, no snapping).
using UnityEngine.UI;

namespace Picker
{
    public class PickerScrollRect : ScrollRect
    {
    }
}
