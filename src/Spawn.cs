/*
 * Places the player at a spawn point, and spawns copies of a prefab around spawner points in
 * capped batches under a parent. StartSpawning is guarded by bSpawnerCoroutine so one batch runs
 * at a time. After each batch it waits, then restarts itself with the remaining count.
 */
using UnityEngine;
using System.Collections;

public class Spawn : MonoBehaviour
{
    bool bSpawnerCoroutine = false;

    public void ResetPlayerCooardinates (Transform player, Transform spawner, GameObject playerParent, SmoothMouseLook smoothMouseLookScript)
    {
        player.position = spawner.position;
        // The spawn rotation is also stored in the look script's originalRotation.
        player.rotation = smoothMouseLookScript.originalRotation = spawner.rotation;
        playerParent.SetActive(true);
    }

    public IEnumerator StartSpawning(GameObject oObject, Transform[] oSpawner, float fPositionMargin, Transform oParent, int iTotalNumbers, int iMaxAtATime, float fItrationDelay)
    {
        // A call made while a batch is still waiting does nothing and is not queued.
        if (!bSpawnerCoroutine)
        {
            bSpawnerCoroutine = true;
            int iRemainingNumbers = iTotalNumbers;
            // The increment below moves to the next spawner and wraps to 0, so spawns cycle
            // through the spawners; e.g. with 3 spawners and a random 2, the first spawn is at 0.
            int iTempIndex = Random.Range(0, oSpawner.Length);
            // i starts at the current child count, so a batch fills only free slots: with 2
            // children and iMaxAtATime 5, up to 3 are spawned.
            for (int i = oParent.childCount; iRemainingNumbers > 0 && i < iMaxAtATime; i++)
            {
                iTempIndex++;
                if (iTempIndex >= oSpawner.Length)
                {
                    iTempIndex = 0;
                }
                // X and Z are random within plus or minus fPositionMargin of the spawner; Y and
                // rotation are the spawner's.
                GameObject tempGO = Instantiate(oObject, new Vector3(Random.Range((oSpawner[iTempIndex].position.x - fPositionMargin), (oSpawner[iTempIndex].position.x + fPositionMargin)), oSpawner[iTempIndex].position.y, Random.Range((oSpawner[iTempIndex].position.z - fPositionMargin), (oSpawner[iTempIndex].position.z + fPositionMargin))), oSpawner[iTempIndex].rotation, oParent);
                if (!tempGO)
                {
                    i--;
                }
                else
                {
                    iRemainingNumbers--;
                }
            }
            yield return new WaitForSeconds(fItrationDelay);
            // The flag clears before the restart, so the recursive call passes the guard.
            bSpawnerCoroutine = false;
            if (iRemainingNumbers > 0)
            {
                StartCoroutine(StartSpawning(oObject, oSpawner, fPositionMargin, oParent, iRemainingNumbers, iMaxAtATime, fItrationDelay));
            }
        }
    }
}
