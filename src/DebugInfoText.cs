/*
 * Debug entry that returns a fixed, publicly settable text under its id.
 */
using UnityEngine;

public class DebugInfoText : DebugInfoBase
{
    public string DebugText;

    public DebugInfoText(string id, string debugText) : base(id)
    {
        DebugText = debugText;
    }

    public override string ToDebugString()
    {
        return DebugText;
    }
}
