/*
 * Builds the road as a chain of pooled RoadPart pieces. Each piece is placed at the previous
 * piece's "out" point, one height step lower, and a RoadChecker is moved there to test whether the
 * next candidate would collide. Start lays five straight pieces and then _blocksBeforeCar random
 * ones, one per frame. After that, one piece is added each time the car enters the next section in
 * order. Random pieces come from SpawnChance and are rejected until one fits, and a level-up piece
 * is inserted every _partsToLevelUp parts.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class LevelController : SingletonMono<LevelController>
{

    [SerializeField]
    private float _heightDelta = 3f;

    [SerializeField]
    private RoadPart[] _roadPrefabs;

    [SerializeField]
    private RoadPart _roadPrefabLevelup;

    [SerializeField]
    private int _roadPartIdStarting = -1;

    private SpawnChance spc;

    [SerializeField]
    private RoadChecker _roadChecker;

    [SerializeField]
    private int _blocksBeforeCar;
    [SerializeField]
    private int _blocksAfterCar;

    [SerializeField]
    private int _partsToLevelUp = 20;

    private Vector3 roadpos = Vector2.zero;
    private Quaternion roadrot;

    private int _partId;
    private GameObject _roadPartCurrent;
    private int _roadTurnsCurrent;

    public event Action<int> onSectionEntered;
    public RoadChecker roadChecker { get { return _roadChecker; } }
    public int blocksAfterCar { get { return _blocksAfterCar; } }
    public float heightDelta { get { return _heightDelta; } }

    public int generatedRoadParts { get { return _partId; } }
    public GameObject roadPartCurrent { get { return _roadPartCurrent; } }
    public int roadTurnsCurrent { get { return _roadTurnsCurrent; } }


    private RoadPart _roadLine;
    /// <summary>
    /// Lazily caches the first prefab whose direction is 0. It serves as the straight piece and as
    /// the fallback when no random piece fits, so _roadPrefabs needs to contain one.
    /// </summary>
    private RoadPart roadLine
    {
        get
        {
            if (_roadLine == null)
            {
                _roadLine = _roadPrefabs.FirstOrDefault(x => x.direction == 0);
            }
            return _roadLine;
        }
    }

    void Awake()
    {
        // For example, a starting id of -1 becomes 0 after the first piece is placed.
        _partId = _roadPartIdStarting;
        spc = new SpawnChance(_roadPrefabs);
    }

    void Start()
    {
        StartCoroutine(SpawnRoad());
    }

    private IEnumerator SpawnRoad()
    {
        for (int i = 0; i < 5; i++)
        {
            GenerateRoadPart(GetRoadLine());
        }

        for (int i = 0; i < _blocksBeforeCar; ++i)
        {
            GenerateNext();
            yield return null;
        }
    }

    bool isNeedToSpawnLevelup;

    void GenerateNext()
    {
        // A level-up is due when _partId is a multiple of _partsToLevelUp, which must be non-zero;
        // for example 20 or 40. If the level-up piece would collide, a random piece is placed
        // instead and isNeedToSpawnLevelup retries the level-up on later calls until it fits.
        if (_partId % _partsToLevelUp == 0 || isNeedToSpawnLevelup)
        {
            var isfree = !_roadChecker.CheckRoad(_roadPrefabLevelup.check1Pos, _roadPrefabLevelup.check2Pos, false, _roadPartCurrent);
            if (isfree)
            {
                GameObject r = PrepareRoad(_roadPrefabLevelup, false);
                GenerateRoadPart(r);
                isNeedToSpawnLevelup = false;
            }
            else
            {
                GenerateRoadPart(GetRandomRoad());
                isNeedToSpawnLevelup = true;
            }
        }
        else
        {
            GenerateRoadPart(GetRandomRoad());
        }
    }

    /// <summary>
    /// The piece must be positioned and rotated before its "out" child is read, because that
    /// child's world pose becomes the next anchor. The anchor then drops by _heightDelta on z; for
    /// example, an out point at z 0 with a delta of 3 puts the next piece at z -3.
    /// </summary>
    void GenerateRoadPart(GameObject road)
    {
        _roadPartCurrent = road;

        _roadPartCurrent.transform.position = roadpos;
        _roadPartCurrent.transform.rotation = _roadChecker.transform.rotation;

        Transform endPoint = _roadPartCurrent.transform.Find("out");
        roadpos = endPoint.position;
        roadrot = endPoint.rotation;

        _roadPartCurrent.gameObject.SetActive(true);

        _partId++;
        roadpos.z -= _heightDelta;
        _roadChecker.transform.position = roadpos;
        _roadChecker.transform.rotation = roadrot;
    }

    GameObject GetRandomRoad()
    {
        bool isInvert = false;
        RoadPart rp = GetRandomRoadPrefab(out isInvert);
        return PrepareRoad(rp, isInvert);
    }

    GameObject GetRoadLine() { return PrepareRoad(roadLine, false); }

    GameObject PrepareRoad(RoadPart rp, bool isInvert)
    {
        // Counts each non-straight prefab prepared, including a turning level-up piece. Mirroring
        // sets the local x scale to exactly -1 or 1.
        if (rp.direction != 0)
        {
            _roadTurnsCurrent++;
        }

        var r = PoolManager.Get(rp.gameObject);
        var scale = r.transform.localScale;
        if (isInvert) { scale.x = -1; }
        else { scale.x = 1; }
        r.transform.localScale = scale;
        return r;
    }

    int zeros = 0;
    int dir = 0;

    private RoadPart GetRandomRoadPrefab(out bool isInvert)
    {
        // The integer Range excludes its upper bound and yields only -1 or 0, so the starting
        // mirror is a coin flip.
        isInvert = UnityEngine.Random.Range(-1, 1) >= 0;
        bool invertFlag = false;
        RoadPart rp = _roadPrefabs[spc.GetItemId()];

        int _attempts = 0;
        int _attemptsMax = 100;

        // dir is the running net turn. For example, dir 1 gives bounds -2 and 1, so a further +1
        // turn is rejected; dir 2 gives an upper bound of 0, which forces a turn back.
        int dirLowerBound = -Mathf.Clamp((dir + 2), 0, 2);
        int dirUpperBound = Mathf.Clamp((2 - dir), 0, 2);

        // A candidate is rejected if the checker reports a collision, if it is straight after two
        // straights in a row, or if its signed turn pushes dir outside the bounds. A rejected
        // prefab is first retried mirrored and then replaced by the next id; after 100 attempts
        // the straight piece is used.
        while (_roadChecker.CheckRoad(rp.check1Pos, rp.check2Pos, isInvert, _roadPartCurrent) ||
               ((zeros > 1 && rp.direction == 0) || (dir + (isInvert ? -rp.direction : rp.direction) < dirLowerBound) || (dir + (isInvert ? -rp.direction : rp.direction) > dirUpperBound)))
        {
            if (!invertFlag)
            {
                isInvert = !isInvert;
                invertFlag = true;
            }
            else
            {
                rp = _roadPrefabs[spc.GetItemIdNext()];
                invertFlag = false;
            }

            _attempts += 1;

            if (_attempts >= _attemptsMax) break;
        }
        if (_attempts >= _attemptsMax)
        {
            rp = roadLine;
        }

        // A straight piece lengthens the straight run and, with even odds, moves dir one step
        // toward 0, for example from 2 to 1. A turn resets the run and adds its signed direction.
        if (rp.direction == 0)
        {
            zeros += 1;
            if (UnityEngine.Random.Range(-1, 1) >= 0) dir -= Math.Sign(dir);
        }
        else
        {
            zeros = 0;
            dir = dir + (isInvert ? -rp.direction : rp.direction);
        }

        return rp;
    }

    int _sectionCounter = 0;
    Vector3 _playerPositionCurrent;
    Quaternion _playerRotoaotionCurrent;
    public void EnterSection(int roadId, Vector3 pos, Quaternion rot)
    {
        // Only the id one above the last accepted section counts, so repeated or skipped ids are
        // ignored; for example, after 3 only 4 is accepted.
        if (roadId - _sectionCounter != 1)
        {
            return;
        }
        _playerPositionCurrent = Car.instance.transform.position;
        _playerRotoaotionCurrent = Car.instance.transform.rotation;
        _sectionCounter = roadId;
        if (onSectionEntered != null)
        {
            onSectionEntered(_sectionCounter);
        }
        // Each accepted section adds one piece ahead, which keeps the road a fixed number of
        // pieces beyond the car.
        GenerateNext();
    }

    public void ResetCar()
    {
        // Restores the pose saved at the last accepted section; before any section is entered,
        // these are default-valued fields.
        Car.instance.SetPosition(_playerPositionCurrent, _playerRotoaotionCurrent);
    }
}
