/*
 * Stores the chosen option index and returns it, so a handler can set and read it in one call.
 */
using UnityEngine;

public class RadioButton : MonoBehaviour {
    public int selectedIndex;

    public int ActiveRadioButton (int index)
    {
        selectedIndex = index;
        return selectedIndex;
    }
}
