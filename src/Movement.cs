/*
 * Moves the object left at moveSpeed units per second, independent of frame rate.
 */
using UnityEngine;

public class Movement : MonoBehaviour
{
    [SerializeField] private float moveSpeed;

    private void Start()
    {
    }

    private void Update()
    {
        transform.Translate(Vector2.left * moveSpeed * Time.deltaTime);
    }
}
