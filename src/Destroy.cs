/*
 * Destroys its own GameObject delay seconds after Start.
 */
using UnityEngine;

public class Destroy : MonoBehaviour
{    
    public float delay = 4.0f;
    void Start()
    {
        Destroy(transform.gameObject, delay);
	}
}
