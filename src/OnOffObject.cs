/*
 * Each frame mirrors a renderer's enabled state onto another object. While the renderer is
 * enabled, the object is shown with the renderer's rotation plus a random roll of 9.5 to 189.5
 * degrees about Z; otherwise it is hidden.
 */
using UnityEngine;

public class OnOffObject : MonoBehaviour
{
    public GameObject oGameObject;
    public MeshRenderer oRespectiveObject;

    void Update()
    {
        if (oRespectiveObject.enabled)
        {
            oGameObject.transform.rotation = oRespectiveObject.transform.rotation;
            oGameObject.transform.Rotate(0f, 0f, Random.Range(9.5f, 189.5f));
            oGameObject.SetActive(true);
        }
        else
        {
            DeActivateObject();
        }
    }

    /// <summary>
    /// Any call here or to DeActivateObject is overridden by the next Update.
    /// </summary>
    public void ActivateObject ()
    {
        oGameObject.SetActive(true);    
    }

    public void DeActivateObject ()
    {
        oGameObject.SetActive(false);
    }
}
