using UnityEngine;

/// <summary>
/// Keeps a world-space UI on a sphere around the viewer: Recalculate moves it to distance from
/// the origin along its current direction and turns it to face the origin.
/// </summary>
public class SphereTransform : MonoBehaviour
{
    public float distance = 250f;

    public float Distance
    {
        get { return distance; }
        set { distance = value; }
    }

    public void Recalculate()
    {
        Vector3 direction = transform.position.normalized;
        if (direction == Vector3.zero)
        {
            direction = Vector3.forward;
        }
        transform.position = direction * distance;
        transform.rotation = Quaternion.LookRotation(direction);
    }
}
