/*
 * Returns an icon by id. Ids at or past the array's end fall back to the first icon.
 */
using UnityEngine;

public class WeaponRepo : MonoBehaviour
{
    public Sprite[] WeaponIcons;

    public Sprite GetWeapon(int id)
    {
        if (id >= WeaponIcons.Length)
        {
            id = 0;
        }
        return WeaponIcons[id];
    }
}
