/*
 * Spins and moves its transform each frame at fixed per-second rates, with four independent
 * switches for world or local rotation and movement.
 */
using UnityEngine;

public class SimpleTranslate : MonoBehaviour
{
    public bool bRotateEuler;
    public bool bRotateEulerLocal;
    public bool bMove;
    public bool bMoveLocal;

    public Vector3 RotateEuler = Vector3.zero;
    public Vector3 MoveSpeed = Vector3.zero;

    private void Update()
    {
        if (this.bRotateEuler)
        {
            // Pre-multiplying applies the step about world axes; RotateEuler is in degrees per
            // second, so (0, 90, 0) gives a quarter turn each second.
            this.transform.rotation = Quaternion.Euler(this.RotateEuler * Time.deltaTime) * this.transform.rotation;
        }

        if (this.bRotateEulerLocal)
        {
            this.transform.localRotation = Quaternion.Euler(this.RotateEuler * Time.deltaTime) * this.transform.localRotation;
        }

        if (this.bMove)
        {
            this.transform.position += this.MoveSpeed * Time.deltaTime;
        }

        if (this.bMoveLocal)
        {
            this.transform.localPosition += this.MoveSpeed * Time.deltaTime;
        }
    }
}
