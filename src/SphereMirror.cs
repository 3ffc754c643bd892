using UnityEngine;

/// <summary>
/// Inverts a sphere mesh to create reverse reflections on that sphere.
/// Requires that the mesh have a <see cref="MeshFilter"/> component, which is true for all sphere meshes.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
public class SphereMirror : MonoBehaviour
{
    bool inited;
    MeshFilter meshFilter;
    Vector3 originalScale = Vector3.one;
    bool _inverted;
        
    private void Awake()
    {
        if (!inited)
        {
            // The scale is captured once, so later flips always derive from the unflipped scale
            // rather than compounding.
            originalScale = transform.localScale;
            inited = true;
        }
    }

    void SetInverted(bool inverted)
    {
        if (!inited)
        {
            // Lets the setter run before Awake, for example when invert is set on an inactive
            // object.
            Awake();
        }
        if (inverted)
        {
            // Negating Y flips the sphere vertically, e.g. scale (2, 2, 2) becomes (2, -2, 2).
            transform.localScale = new Vector3(originalScale.x, -originalScale.y, originalScale.z);
            _inverted = true;
        }
        else
        {
            transform.localScale = originalScale;
            _inverted = false;
        }
    }

    public bool invert
    {
        get { return _inverted; }
        set { SetInverted(value); }
    }
}
