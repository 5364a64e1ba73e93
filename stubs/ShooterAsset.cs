// Stand-ins for the first-person shooter asset's scripts that the game reads and writes: only the
// fields it uses. The asset's own movement, weapons and damage code is not here.
using UnityEngine;

public class SmoothMouseLook : MonoBehaviour
{
    public Quaternion originalRotation;
}

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100f;
}

public class PlayerWeapons : MonoBehaviour
{
    public GameObject[] weaponOrder;
    public GameObject[] grenadeOrder;
}

public class WeaponBehavior : MonoBehaviour
{
    public int bulletsLeft;
    public int ammo;
}

public class CharacterDamage : MonoBehaviour
{
    public float hitPoints = 100f;
}

public class BreakableObject : MonoBehaviour
{
    public float hitPoints = 100f;
}

// Stand-in for the inspector decoration that draws a titled separator above a field.
public class SeparatorAttribute : PropertyAttribute
{
    public SeparatorAttribute(string title)
    {
    }
}
