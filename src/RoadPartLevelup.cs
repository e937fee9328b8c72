/*
 * Runs a level-up road section. All star children are shown again on every enable. When the player
 * enters its trigger, Car.LevelUp is called with an align coordinate chosen by the section's
 * orientation, that orientation flag, and the end point's local y.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadPartLevelup : MonoBehaviour
{
    [SerializeField]
    private ColliderChecker _colliderIn;
    [SerializeField]
    private Transform _alignPoint;
    [SerializeField]
    private Transform _endPoint;
    [SerializeField]
    private Transform _starsParent;
    private List<Transform> _stars = new List<Transform>();
    private void Awake()
    {
        for (int i = 0; i < _starsParent.childCount; i++)
        {
            _stars.Add(_starsParent.GetChild(i));
        }
        if (_colliderIn == null)
        {
            _colliderIn = GetComponentInChildren<ColliderChecker>();
        }
        _colliderIn.onTriggerEnter2D += OnColliderEnter;
    }

    private void OnEnable()
    {
        for (int i = 0; i < _stars.Count; i++)
        {
            _stars[i].gameObject.SetActive(true);
        }
    }

    private void OnColliderEnter(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            // Example: a z angle of 0, 190 or 350 gives true and passes the align point's x, while 90
            // or 270 gives false and passes its y.
            bool isLeft = Mathf.RoundToInt(transform.eulerAngles.z / 90) % 2 == 0;
            Car.instance.LevelUp(isLeft ? _alignPoint.position.x : _alignPoint.position.y, isLeft, _endPoint.localPosition.y);
        }
    }
}
