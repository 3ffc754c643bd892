/*
 * Debug entry showing the wrapped ContentInfo's ToString, evaluated each time ToDebugString is
 * called.
 */
using UnityEngine;

public class DebugInfoContent : DebugInfoBase
{
    private ContentInfo _ContentInfo;

    public DebugInfoContent(ContentInfo contentInfo, string id) : base (id)
    {
        _ContentInfo = contentInfo;
    }

    public override string ToDebugString()
    {
        return _ContentInfo.ToString ();
    }
}
