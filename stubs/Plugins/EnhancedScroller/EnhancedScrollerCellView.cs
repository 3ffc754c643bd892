// Replacement for the EnhancedScroller plug-in: the base of every cell view a scroller shows.
using UnityEngine;

namespace EnhancedUI.EnhancedScroller
{
    public class EnhancedScrollerCellView : MonoBehaviour
    {
        /// <summary>Index of the data item this cell shows, set by the scroller after the delegate returns the cell.</summary>
        public int dataIndex;

        /// <summary>The prefab this cell was made from, so a recycled cell is only reused for the same prefab.</summary>
        internal EnhancedScrollerCellView _Prefab;
    }
}
