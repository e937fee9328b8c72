/*
 * Runs a pooled road section that records its spawn order on each enable and reacts as the player
 * advances. When the player enters its trigger, it reports its id, position and rotation to
 * LevelController. While enabled it listens to onSectionEntered and compares the reported number
 * with its own id. It hides its sling point once passed and deactivates once it lies
 * blocksAfterCar sections back. Deactivation polls every 0.3 seconds until the area between the
 * two check points no longer overlaps the camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoadPart : SpawnChanceGameobject
{
    [SerializeField]
    private int _direction;
    [SerializeField]
    private SpriteRenderer _slingPointSprite;
    [SerializeField]
    private Transform _check1, _check2;
    [SerializeField]
    private Text _textCounter;
    public bool checkLeft, checkRight, checkFrontNear, checkFrontFar;
    public bool checkLeftDouble, checkRightDouble;
    public Vector3 check1Pos { get { return _check1.localPosition; } }
    public Vector3 check2Pos { get { return _check2.localPosition; } }
    public int direction { get { return _direction; } }
    WaitForSeconds wfs = new WaitForSeconds(0.3f);
    private int id;
    [SerializeField]
    private ColliderChecker _colliderIn;

    private bool _isWaitCamera;

    private void Awake()
    {
        if (_colliderIn == null)
        {
            _colliderIn = GetComponentInChildren<ColliderChecker>();
        }
        // The subscription is made once in Awake, not in OnEnable, so it stays in place through
        // pool disable and re-enable cycles.
        _colliderIn.onTriggerEnter2D += OnTriggerEnter2D;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            LevelController.instance.EnterSection(id, transform.position, transform.rotation);
        }
    }

    private void CheckPosition(int pos)
    {
        if (pos > id && _slingPointSprite != null)
        {
            _slingPointSprite.gameObject.SetActive(false);
        }
        // Example: with id 5 and blocksAfterCar 3, a reported 6 only hides the sling point, while
        // 8 or more starts disabling.
        if (pos >= id + LevelController.instance.blocksAfterCar)
        {
            Disable();
        }
    }

    private void Disable()
    {
        // If the camera is not detected it deactivates at once. Otherwise one polling coroutine
        // starts, and _isWaitCamera stops repeated reports from starting more. Coroutines can't
        // start on an inactive object, hence the activeInHierarchy check.
        if (!LevelController.instance.roadChecker.CheckCamera(_check1.position, _check2.position, false))
        {
            gameObject.SetActive(false);
        }
        else if (!_isWaitCamera && gameObject.activeInHierarchy)
        {
            _isWaitCamera = true;
            StartCoroutine(WaitCamera());
        }
    }

    private IEnumerator WaitCamera()
    {
        bool isCameraDetected = true;
        while (isCameraDetected && _isWaitCamera)
        {
            isCameraDetected = LevelController.instance.roadChecker.CheckCamera(_check1.position, _check2.position, false);
            yield return wfs;
        }
        // OnDisable clears _isWaitCamera, so if the section is disabled elsewhere mid-wait the
        // loop ends without deactivating it again.
        if (_isWaitCamera)
        {
            _isWaitCamera = false;
            this.gameObject.SetActive(false);
        }
    }

    public void OnEnable()
    {
        // id takes generatedRoadParts as it stands at enable time, so every reuse from the pool
        // gets a new id.
        id = LevelController.instance.generatedRoadParts;
        if (_direction != 0 && _textCounter)
        {
            _textCounter.text = LevelController.instance.roadTurnsCurrent.ToString();
        }
        // Added on each enable and removed in OnDisable, so only active sections receive position
        // reports.
        LevelController.instance.onSectionEntered += CheckPosition;
        if (_slingPointSprite != null)
        {
            _slingPointSprite.gameObject.SetActive(true);
        }
    }

    private void OnDisable()
    {
        // If no LevelController is found, instance is null and the unsubscription is skipped.
        if (LevelController.instance)
        {
            LevelController.instance.onSectionEntered -= CheckPosition;
        }
        _isWaitCamera = false;
    }
}
