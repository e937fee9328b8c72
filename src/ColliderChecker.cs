/*
 * Relays this object's 2D trigger entries to any onTriggerEnter2D subscribers.
 */
using UnityEngine;

public class ColliderChecker : MonoBehaviour {
    public event System.Action<Collider2D> onTriggerEnter2D;

    private void OnTriggerEnter2D(Collider2D collision) {
        onTriggerEnter2D?.Invoke(collision);
    }
}
