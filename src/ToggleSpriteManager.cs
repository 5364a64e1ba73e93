/*
 * Swaps a button image between two inspector-set sprites, on for true and off for false, as the
 * menu's sound toggle uses it.
 */
using UnityEngine;

public class ToggleSpriteManager : MonoBehaviour
{
    //Holding Components
    public UnityEngine.UI.Image buttonImage;

    //Holding Sprites
    public Sprite on;
    public Sprite off;

    public void SetToggleSprite (bool onSprite)
    {
        if (onSprite)
            buttonImage.sprite = on;
        else
            buttonImage.sprite = off;
    }
}
