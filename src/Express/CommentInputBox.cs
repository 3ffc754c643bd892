using UnityEngine;

/// <summary>
/// The comment input box of the portrait player (a scene reference).
/// </summary>
public class CommentInputBox : MonoBehaviour
{
}
