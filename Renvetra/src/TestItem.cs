/*
 * Holds an index that TestContainer assigns from the item's array position.
 */
using UnityEngine;

public class TestItem : MonoBehaviour
{
    public int index;
}
