using UnityEngine.UI;

/// <summary>
/// The input field of the comment box.
/// </summary>
public class InputFieldComment : InputField
{
}
