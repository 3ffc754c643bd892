using UnityEngine;

/// <summary>
/// The comment list of the portrait player (a scene reference).
/// </summary>
public class CommentList : MonoBehaviour
{
}
