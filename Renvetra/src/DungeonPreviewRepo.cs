/*
 * Returns a preview sprite by id, using the first sprite for any id past the array's end.
 */
using UnityEngine;

public class DungeonPreviewRepo : MonoBehaviour {

    public Sprite[] Previews;

    public Sprite GetPreview(int id)
    {
        if (id >= Previews.Length)
            id = 0;
        return Previews[id];
    }
}
