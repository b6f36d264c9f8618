/*
 * Scrolls this object diagonally up and to the left from its starting position, wrapping back
 * after one tile so the background loops.
 */
using UnityEngine;

public class BackgroundMover : MonoBehaviour
{
    public float scrollSpeed;
    public float tileSizeHorizontal;

    private Vector3 startPosition;

    void Start()
    {
        Debug.Log(transform.position);
        startPosition = transform.position;
    }

    void Update()
    {
        // Mathf.Repeat wraps the travelled distance into 0 up to tileSizeHorizontal; at time 7
        // with speed 2 and tile 5, 14 wraps to 4.
        float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileSizeHorizontal);
        // The same offset goes both up and left, so the object moves along a 45-degree diagonal
        // and jumps back to startPosition at each wrap.
        transform.position = startPosition + Vector3.up * newPosition + Vector3.left * newPosition;
    }
}
