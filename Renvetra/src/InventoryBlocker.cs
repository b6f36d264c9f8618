/*
 * Only holds references to a block object and an expand button.
 */
using UnityEngine;

public class InventoryBlocker : MonoBehaviour
{
    public GameObject Block;
    public GameObject ExpandButton;
}
