using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A row of tab buttons with a selection mark that moves under the selected tab; onTabSelected
/// fires on each selection.
/// </summary>
public class MoveSelectTabControl : MonoBehaviour
{
    public Button[] tabs = new Button[0];
    public RectTransform selectMark;

    public UnityEvent onTabSelected = new UnityEvent();

    public int selectedIndex { get; private set; }

    private void Awake()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            int index = i;
            tabs[i].onClick.AddListener(() => { SelectIndex(index); });
        }
    }

    public void SelectIndex(int index)
    {
        selectedIndex = index;
        if (selectMark != null && index >= 0 && index < tabs.Length)
        {
            Vector2 markPosition = selectMark.anchoredPosition;
            markPosition.x = tabs[index].Rect().anchoredPosition.x;
            selectMark.anchoredPosition = markPosition;
        }
        onTabSelected.Invoke();
    }
}
