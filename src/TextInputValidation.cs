using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This script removes unpaired surrogate characters from the text of the Input Field component.
/// Valid surrogate pairs and ordinary characters are kept.
/// </summary>
[RequireComponent(typeof(InputField))]
public class TextInputValidation : MonoBehaviour
{
    InputField inputField;

    void Awake()
    {
        inputField = GetComponent<InputField>();
        inputField.onValueChanged.AddListener(OnValueChanged);
    }

    void OnValueChanged(string v)
    {
        string outStr = string.Empty;

        // A low surrogate is kept only together with the high surrogate just before it; a high
        // surrogate is written only when its low partner is reached, so a trailing lone high
        // surrogate is dropped.
        for(int i = 0; i < v.Length; ++i)
        {
            if(i > 0 && 
                char.IsLowSurrogate(v[i]) && 
                char.IsHighSurrogate(v[i - 1]))
            {
                outStr += v[i - 1];
                outStr += v[i];
                continue;
            }

            if (i == 0 
                && char.IsLowSurrogate(v[i]))
            {
                continue;
            }

            if (!char.IsLowSurrogate(v[i]) && 
                !char.IsHighSurrogate(v[i]))
            {
                outStr += v[i];
            }
        }


        // Assigning text raises onValueChange again; the second pass finds nothing to strip, so it
        // settles after one extra call.
        inputField.text = outStr;

    }
}
