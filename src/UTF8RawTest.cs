using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UTF8RawTest : MonoBehaviour
{
    /// <summary>
    /// Runnable from this component's context menu in the Inspector.
    /// </summary>
    [ContextMenu("Test")]
    void ShowText()
    {
        Text selfText = GetComponent<Text>();
        Debug.Log(selfText.text);
        var tempString = string.Empty;
        var bytes = System.Text.Encoding.UTF32.GetBytes(selfText.text);
        var ints = BytesToInts(bytes);
        Debug.Log(ints.Length.ToString());
        for (int i = 0; i < ints.Length; i++)
        {
            tempString += string.Format(@"\u{0:x}", ints[i]);
        }
        Debug.Log(tempString);
    }
    private int[] BytesToInts(byte[] bytes)
    {
        if (bytes == null)
            return null;
        if (bytes.Length == 0)
            return null;
        int num = bytes.Length / 4;
        int[] array = new int[num];
        for (int i = 0; i < num; i++)
        {
            array[i] = System.BitConverter.ToInt32(bytes, i * 4);
        }
        return array;
    }
}
