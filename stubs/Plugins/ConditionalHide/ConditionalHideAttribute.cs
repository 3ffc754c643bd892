// Replacement for the ConditionalHide snippet: an inspector attribute that hides a field unless a bool field is set.
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
public class ConditionalHideAttribute : PropertyAttribute
{
    public ConditionalHideAttribute(string conditionalSourceField, bool hideInInspector)
    {
    }
}
