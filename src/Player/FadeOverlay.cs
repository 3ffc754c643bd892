using UnityEngine;

/// <summary>
/// Screen fade overlay of the older player root (Manager.overlay); the scripts reach it only as a
/// scene reference.
/// </summary>
public class FadeOverlay : MonoBehaviour
{
}
