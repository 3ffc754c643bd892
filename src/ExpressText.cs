/*
 * A Text subclass with no added members, so it behaves exactly as Text.
 */
using UnityEngine;
using UnityEngine.UI;
using ExpressFramework;

public class ExpressText : Text
{
}
