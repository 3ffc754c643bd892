/// <summary>
/// A part of a comment's text that the server replaces (see Comment.substitutes).
/// </summary>
public class CommentSubstitute
{
}
