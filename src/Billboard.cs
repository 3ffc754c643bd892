/*
 * Each frame, sets this object's rotation to the shared billboard rotation in ExpressUIUtils.
 */
using UnityEngine;
using UnityEngine.UI;

public class Billboard : MonoBehaviour
{
    void Update()
    {
        transform.rotation = ExpressUIUtils.BillboardRotation;
    }
}
