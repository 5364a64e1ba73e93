/*
 * Makes a renderer's emission pulse between black and highlightColor. Update lerps currentColor
 * toward whichever end doHighlight selects. Every 0.1 seconds the CheckTheEmission coroutine flips
 * doHighlight once the color has nearly reached either end. Clearing execution forces the emission
 * to black each frame, but the pulse state keeps running.
 */
using UnityEngine;
using System.Collections;

public class MaterialHighlight : MonoBehaviour
{
    public MeshRenderer renderer;
    public Color highlightColor;
    Color currentColor;
    [Tooltip("on Enable, it will highlight the material continuously but on deactive it will remove the highlight effct at all")]
    public bool execution = true;
    public float speed = 3;
    bool doHighlight = true;

    void Start()
    {
        StartCoroutine(CheckTheEmission());
        // The Standard shader applies _EmissionColor only while the _EMISSION keyword is enabled.
        renderer.material.EnableKeyword("_EMISSION");
    }

    void Update()
    {
        if (execution)
        {
            if (doHighlight) currentColor = Vector4.Lerp(currentColor, highlightColor, speed * Time.deltaTime);
            else currentColor = Vector4.Lerp(currentColor, Color.black, speed * Time.deltaTime);
            renderer.material.SetColor("_EmissionColor", currentColor);
        } else
        {
            renderer.material.SetColor("_EmissionColor", Color.black);
        }
        
    }

    IEnumerator CheckTheEmission()
    {
        // All channels below 0.01 count as black, and each channel within 0.03 of highlightColor
        // counts as reached. Snapping to the exact end avoids the lerp's slow tail, which would
        // not arrive.
        if (currentColor.r < 0.01f && currentColor.g < 0.01f && currentColor.b < 0.01f)
        {
            currentColor = Color.black;
            doHighlight = true;
        } 
        else if (currentColor.r > highlightColor.r - 0.03f && currentColor.g > highlightColor.g - 0.03f && currentColor.b > highlightColor.b - 0.03f)
        {
            currentColor = highlightColor;
            doHighlight = false;
        }
        yield return new WaitForSeconds(0.1f);
        StartCoroutine(CheckTheEmission());
    }
}
