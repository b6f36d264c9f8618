using UnityEngine;

/// <summary>
/// A set of portraits indexed by id (monster avatars or previews, costume or fairy skin icons).
/// </summary>
public class MonsterBookRepo : MonoBehaviour
{
    public Sprite[] Avatars;

    public Sprite GetAvatar(int id)
    {
        // Ids past the end fall back to the first portrait, as the other sprite repositories do.
        if (id >= Avatars.Length)
            id = 0;
        return Avatars[id];
    }
}
