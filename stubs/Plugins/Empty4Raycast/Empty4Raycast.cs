// Replacement for the Empty4Raycast snippet: a Graphic that takes raycasts but draws nothing.
using UnityEngine.UI;

/// <summary>An invisible hit area: a Graphic with no mesh of its own (raycastTarget decides whether it is hit).</summary>
public class Empty4Raycast : MaskableGraphic
{
}
