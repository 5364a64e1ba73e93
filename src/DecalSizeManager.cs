/*
 * Keeps the decal's world scale at 1 under a scaled parent: it detaches, resets any non-unit
 * scale, then reattaches, since assigning parent preserves world scale.
 */
using UnityEngine;

public class DecalSizeManager : MonoBehaviour
{
    void Start()
    {
        Transform parent = transform.parent;
        transform.parent = null;
        if (transform.lossyScale.x != 1 || (transform.lossyScale.y != 1 || transform.lossyScale.z != 1))
        {
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }
        transform.parent = parent;
    }
}
