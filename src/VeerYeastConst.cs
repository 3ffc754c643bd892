/*
 * Name prefixes for auto binding, buttons and localization.
 */
using UnityEngine;

public static class VeerYeastConst
{
    public const string Auto_Bind_Tag = "bind_";
    public const string Auto_Btn_Tag = "Btn_";
    public const string Auto_Localization_Tag = "lt_";
}
