/*
 * Clears the trail's stored points each time it is enabled, so a reused object does not draw a
 * streak from its previous position.
 */
using UnityEngine;

[RequireComponent(typeof(TrailRenderer))]
public class TrailReset : MonoBehaviour {

    TrailRenderer _trail;

    private void Awake() {
        _trail = GetComponent<TrailRenderer>();
    }

    void OnEnable() {
        _trail.Clear();
    }
}
