// Replacement for the EnhancedScroller plug-in: the scroller that builds its cell views from a delegate.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace EnhancedUI.EnhancedScroller
{
    /// <summary>
    /// ReloadData asks the Delegate for the number of cells and builds every cell through it, in data
    /// order, under the ScrollRect's content (or under the scroller itself when it has none). Cells of
    /// the previous load are deactivated and reused by GetCellView for the same prefab.
    /// </summary>
    public class EnhancedScroller : MonoBehaviour
    {
        public IEnhancedScrollerDelegate Delegate { get; set; }

        private Transform _Container;
        private readonly List<EnhancedScrollerCellView> _ActiveCellViews = new List<EnhancedScrollerCellView>();
        private readonly List<EnhancedScrollerCellView> _RecycledCellViews = new List<EnhancedScrollerCellView>();

        /// <summary>Number of cells built by the last ReloadData (0 after ClearAll).</summary>
        public int NumberOfCells
        {
            get { return _ActiveCellViews.Count; }
        }

        /// <summary>Data index of the last cell shown (every cell is built, so the last one), 0 when empty.</summary>
        public int EndDataIndex
        {
            get { return _ActiveCellViews.Count == 0 ? 0 : _ActiveCellViews[_ActiveCellViews.Count - 1].dataIndex; }
        }

        /// <summary>Finds the container the cells are put under.</summary>
        public void Init()
        {
            ScrollRect scrollRect = GetComponent<ScrollRect>();
            _Container = scrollRect != null && scrollRect.content != null ? (Transform)scrollRect.content : transform;
        }

        /// <summary>Destroys every cell view, shown or recycled.</summary>
        public void ClearAll()
        {
            foreach (EnhancedScrollerCellView cellView in _ActiveCellViews)
            {
                Destroy(cellView.gameObject);
            }
            foreach (EnhancedScrollerCellView cellView in _RecycledCellViews)
            {
                Destroy(cellView.gameObject);
            }
            _ActiveCellViews.Clear();
            _RecycledCellViews.Clear();
        }

        /// <summary>Rebuilds all cells from the Delegate. scrollPositionFactor (0 = top) is accepted but no scrolling is simulated.</summary>
        public void ReloadData(float scrollPositionFactor = 0f)
        {
            foreach (EnhancedScrollerCellView cellView in _ActiveCellViews)
            {
                cellView.gameObject.SetActive(false);
                _RecycledCellViews.Add(cellView);
            }
            _ActiveCellViews.Clear();
            if (Delegate == null)
            {
                return;
            }
            int count = Delegate.GetNumberOfCells(this);
            for (int i = 0; i < count; i++)
            {
                float size = Delegate.GetCellViewSize(this, i);
                EnhancedScrollerCellView cellView = Delegate.GetCellView(this, i, i);
                cellView.dataIndex = i;
                cellView.transform.SetAsLastSibling();
                RectTransform rect = cellView.transform as RectTransform;
                if (rect != null)
                {
                    rect.sizeDelta = new Vector2(rect.sizeDelta.x, size);
                }
                _ActiveCellViews.Add(cellView);
            }
        }

        /// <summary>Returns an active cell view of cellPrefab: a recycled one, or a new instance under the container.</summary>
        public EnhancedScrollerCellView GetCellView(EnhancedScrollerCellView cellPrefab)
        {
            for (int i = 0; i < _RecycledCellViews.Count; i++)
            {
                EnhancedScrollerCellView recycled = _RecycledCellViews[i];
                if (recycled._Prefab == cellPrefab)
                {
                    _RecycledCellViews.RemoveAt(i);
                    recycled.gameObject.SetActive(true);
                    return recycled;
                }
            }
            if (_Container == null)
            {
                Init();
            }
            EnhancedScrollerCellView cellView = Instantiate(cellPrefab, _Container);
            cellView._Prefab = cellPrefab;
            cellView.gameObject.SetActive(true);
            return cellView;
        }
    }
}
