/*
 * Polls objectsParent every 0.1 seconds and, once it has no children, destroys this GameObject
 * after delay seconds.
 */
using UnityEngine;
using System.Collections;

public class DestroyThisOnZeroChild : MonoBehaviour
{
    public Transform objectsParent;
    public float delay = 0.5f;

    void Start()
    {
        StartCoroutine(CheckIsEmpty());
    }

    IEnumerator CheckIsEmpty()
    {
        if(objectsParent.childCount > 0) {
            yield return new WaitForSeconds(0.1f);
            // Each check starts a fresh coroutine instead of looping, so polling ends once the
            // destroy is scheduled.
            StartCoroutine(CheckIsEmpty());
        }else {
            Destroy(transform.gameObject, delay);
        }
    }

}
