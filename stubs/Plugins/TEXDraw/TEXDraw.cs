// Replacement for the TEXDraw plug-in: a Graphic holding TEXDraw markup text (no TeX layout or drawing).
using UnityEngine.UI;

public class TEXDraw : MaskableGraphic
{
    public string text { get; set; }
}
