using UnityEngine;

/// <summary>
/// Marks a UI object (and what lies under it) on which a press counts as a press on nothing, so it
/// still drags the view and toggles the main UI.
/// </summary>
public class PressAsNothingTag : MonoBehaviour
{
}
