using UnityEngine;

/// <summary>
/// A position and Euler rotation to place a transform with, locally or in world space.
/// </summary>
public class TransHolder
{
    public Vector3 Position;
    public Vector3 RotationEuler;

    public TransHolder(Vector3 position, Vector3 rotationEuler)
    {
        Position = position;
        RotationEuler = rotationEuler;
    }

    public void SetAsLocal(Transform trans)
    {
        trans.localPosition = Position;
        trans.localRotation = Quaternion.Euler(RotationEuler);
    }
}
