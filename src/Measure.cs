/*
 * Distance queries from a main object over the direct children of a parent transform. The list
 * versions copy the children into a working list and repeat a selection pass: each pass finds the
 * nearest or farthest remaining child, appends it to the result and removes it, so results come
 * out ordered. The single versions do one scan in place and return null when the parent has no
 * children.
 */
using UnityEngine;
using System.Collections.Generic;

public class Measure : MonoBehaviour
{
    
    /// <summary>
    /// Returns up to objectsToFind children, nearest first. With fewer children the list is just
    /// shorter, and a zero or negative count gives an empty list. Each pass is a full scan, so the
    /// work grows with objectsToFind times the child count.
    /// </summary>
    public List<Transform> FindNearestObjects (Transform mainObject, Transform comperesionObjectsParent, int objectsToFind)
    {
        float minDistance = 0;
        int closestIndex = 0;
        
        List <Transform> nearestObjects = new List <Transform>();
        List<Transform> compairObjects = new List<Transform>();
        // Enumerating a Transform yields only its direct children, not grandchildren.
        foreach (Transform i in comperesionObjectsParent)
        {
            compairObjects.Add(i);
        }
        for (int ix = 0; ix < objectsToFind; ix++)
        {
            if (compairObjects.Count > 0)
            {
                minDistance = (Vector3.Distance(compairObjects[0].position, mainObject.position));
                closestIndex = 0;
                for (int i = 1; i < compairObjects.Count; i++)
                {

                    float distance = Vector3.Distance(compairObjects[i].position, mainObject.position);
                    // The strict comparison keeps the earliest child on ties; e.g. distances 3, 2,
                    // 2 pick index 1 first.
                    if (minDistance > distance)
                    {
                        minDistance = distance;
                        closestIndex = i;
                    }
                }
                nearestObjects.Add(compairObjects[closestIndex]);
                // Removing the pick lets the next pass find the runner-up, so no child is returned
                // twice.
                compairObjects.RemoveAt(closestIndex);
            }
        }        
        return nearestObjects;
    }

    /// <summary>
    /// Like FindNearestObjects, but farthest first.
    /// </summary>
    public List<Transform> FindFarestObjects(Transform mainObject, Transform comperesionObjectsParent, int objectsToFind)
    {
        float maxDistance = 0;
        int farestIndex = 0;

        List<Transform> farestObjects = new List<Transform>();
        List<Transform> compairObjects = new List<Transform>();
        foreach (Transform i in comperesionObjectsParent)
        {
            compairObjects.Add(i);
        }
        for (int ix = 0; ix < objectsToFind; ix++)
        {
            if (compairObjects.Count > 0)
            {
                maxDistance = Vector3.Distance(compairObjects[0].position, mainObject.position);
                farestIndex = 0;
                for (int i = 1; i < compairObjects.Count; i++)
                {

                    float distance = Vector3.Distance(compairObjects[i].position, mainObject.position);
                    // On ties the earliest child wins; e.g. distances 1, 5, 5 pick index 1 first.
                    if (maxDistance < distance)
                    {
                        maxDistance = distance;
                        farestIndex = i;
                    }
                }
                farestObjects.Add(compairObjects[farestIndex]);
                compairObjects.RemoveAt(farestIndex);
            }
        }
        return farestObjects;
    }

    /// <summary>
    /// Scans the children directly without copying; the lower child index wins ties, and an empty
    /// parent gives null.
    /// </summary>
    public Transform FindNearestObject(Transform mainObject, Transform comperesionObjectsParent)
    {
        float minDistance = 0;
        Transform closestObject = null;
        if (comperesionObjectsParent.childCount > 0)
        {
            minDistance = (Vector3.Distance(comperesionObjectsParent.GetChild(0).position, mainObject.position));
            closestObject = comperesionObjectsParent.GetChild(0);
            for (int i = 1; i < comperesionObjectsParent.childCount; i++)
            {

                float distance = Vector3.Distance(comperesionObjectsParent.GetChild(i).position, mainObject.position);
                if (minDistance > distance)
                {
                    minDistance = distance;
                    closestObject = comperesionObjectsParent.GetChild(i);
                }
            }
        }
        return closestObject;
    }

    /// <summary>
    /// Same scan keeping the largest distance; e.g. children at 1, 5, 5 return the second child.
    /// </summary>
    public Transform FindFarestObject(Transform mainObject, Transform comperesionObjectsParent)
    {
        float maxDistance = 0;
        Transform farestObject = null;
        if (comperesionObjectsParent.childCount > 0)
        {
            maxDistance = (Vector3.Distance(comperesionObjectsParent.GetChild(0).position, mainObject.position));
            farestObject = comperesionObjectsParent.GetChild(0);
            for (int i = 1; i < comperesionObjectsParent.childCount; i++)
            {

                float distance = Vector3.Distance(comperesionObjectsParent.GetChild(i).position, mainObject.position);
                if (maxDistance < distance)
                {
                    maxDistance = distance;
                    farestObject = comperesionObjectsParent.GetChild(i);
                }
            }
        }
        return farestObject;
    }
}
