using UnityEngine;

/// <summary>
/// Holds only the position TestContainer assigns in its Start.
/// </summary>
public class temTestI : MonoBehaviour
{
    public int index;
}
