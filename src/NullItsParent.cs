/*
 * Polls the referenced CharacterDamage every 0.1 seconds. Once its hitPoints are 0 or below, it
 * detaches this object from its parent and stops polling.
 */
using UnityEngine;
using System.Collections;

public class NullItsParent : MonoBehaviour
{
    public CharacterDamage characterDamageScript;

    void Start()
    {
        StartCoroutine(CheckIsDead());
    }

    IEnumerator CheckIsDead()
    {
        if (characterDamageScript.hitPoints <= 0)
        {
            transform.parent = null;
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            StartCoroutine(CheckIsDead());
        }
    }
}
