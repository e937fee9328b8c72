/*
 * Drives a car that moves forward at an eased speed and, while the mouse button is held near a
 * sling point, swings around that point on a distance joint. Update ramps the speed, reads input
 * to call Attach or Detach, and during a swing shortens the joint and drives the drift effects.
 * Trigger callbacks pick up sling points, height changes, walls and stars. Detach scores a perfect
 * exit once per sling point and starts CorrectAngleCoroutine, which turns the heading to the
 * nearest multiple of 90 degrees. The coroutines share flags such as isRotate, _isLineShow and
 * isAngleCorrecting, and other methods clear these flags to end them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Car : SingletonMono<Car>
{
    private Rigidbody2D rb;
    [SerializeField] private float _carColliderSize = 0.45f;
    /// <summary>
    /// An exit is perfect when the car's gap to the sling point along the checked axis is within
    /// _perfectDriftDelta of _perfectDriftDistance, which gives 1.4 to 2.4 units with the defaults.
    /// </summary>
    [SerializeField] private float _perfectDriftDistance = 1.9f;
    [SerializeField] private float _perfectDriftDelta = 0.5f;

    [SerializeField] private Transform _carSpriteTransform;

    [SerializeField] private float speed;
    [SerializeField] private float force;
    [SerializeField] private float angleSpeed;

    [SerializeField] private GameObject _trails;
    [SerializeField] private ParticleSystem _particleSmoke;
    [SerializeField] private ParticleSystem _particleDrift;
    [SerializeField] private ParticleSystem _particleDeath;

    public AudioSource crash_audio;
    public AudioSource screech_audio;
    public AudioSource swoosh_audio;

    [SerializeField] private float _slingLineSpeed = 5.0f;
    [SerializeField] private float _radiusSlingPointMax = 3.28f;

    [SerializeField] private float _driftAngleMultiplier = 0.2f;
    [SerializeField] private float _driftAngleSpeed = 100.0f;

    /// <summary>
    /// Streak of consecutive perfect exits, reset to zero by any exit that is not perfect and
    /// pushed to UIController after each scored exit.
    /// </summary>
    private int _perfectSlings = 0;
    private DistanceJoint2D _distanceJoint;
    /// <summary>
    /// Current forward speed, eased toward speed in Update and overridden each frame during a
    /// level-up run.
    /// </summary>
    private float _cForce = 0;
    public float angleTest;
    private bool isPlaying;
    float rotTmp;
    Vector3 v3tmp;
    bool isDetectedSlingPoint, isRotate;
    private Vector2 v2;
    private GameObject currentRoad;
    private Transform _slingPoint;
    /// <summary>
    /// Set once the current sling point's exit has been scored, so further grabs on the same point
    /// leave the streak unchanged. It is cleared when a different sling point is entered.
    /// </summary>
    private bool _isSlingCheckedPerfect;

    [SerializeField] private LineRenderer _lineRenderer;
    private bool _isLineShow;

    float angleCorrection;
    bool isAngleCorrecting;
    float rotationTarget;

    private GameObject _trailsCurrent;
    private bool _isTrailsOn;

    Vector3 _carSpriteRotation;
    bool _isCarSpriteRotate;

    private void Awake() {
        _particleSmoke.gameObject.SetActive(false);
    }

    void Start ()
	{
		rb = GetComponent<Rigidbody2D>();
		_distanceJoint = GetComponent<DistanceJoint2D>();

        StartCoroutine(CarSpriteRotation());

        // isPlaying becomes true only through this subscription and false only in Death, so the
        // car stays idle until the controller reports PLAY.
        GameplayController.instance.onSatateChanged += OnStateChanged;
	}

    void OnStateChanged(states state) {
        switch (state) {
            case states.PLAY:
                isPlaying = true;
                break;
        }
    }

    private void Update()
    {
        if (!isPlaying) {
            _particleSmoke.gameObject.SetActive(false);
            return;
        }
        else {
            _particleSmoke.gameObject.SetActive(true);
        }

        // Below speed, _cForce rises by force per second. Above speed it falls at the same rate
        // and snaps to speed once within 0.05 of it.
        if (_cForce < speed) {
            _cForce += force * Time.deltaTime;
        }
        else if (_cForce > speed) {
            if (Mathf.Abs(speed - _cForce) < 0.05f) {
                _cForce = speed;
            } else {
                _cForce -= force * Time.deltaTime;
            }
        }

        // Velocity is rewritten every frame from the facing direction, so while playing the car's
        // motion follows its rotation.
        rb.velocity = transform.up * _cForce;
			
		// A swing can start only while a sling point trigger is overlapped, but releasing the
		// button always calls Detach, even when no swing is active.
		if(Input.GetMouseButtonDown(0) && isDetectedSlingPoint)
		{
			Attach ();
        }

		if(Input.GetMouseButtonUp(0))
		{
			Detach ();
        }

        if (isRotate)
        {
            if (!screech_audio.isPlaying)
            {
                screech_audio.Play();
            }

            // Angle from 0 to 180 between the heading and the direction to the sling point. Drift
            // effects start once the point is more than 90 degrees off the heading.
            angleTest = Vector2.Angle(transform.up, _slingPoint.position - transform.position);

            float distClick = Vector2.Distance(transform.position, _slingPoint.position);
            // The joint length only ever shrinks during a swing: when the car has come closer, the
            // rope is shortened to the new distance.
            if (distClick < _distanceJoint.distance)
			{
                _distanceJoint.distance = distClick;
			}

            if (angleTest > 90)
            {
                if (!_isTrailsOn) {
                    SetTrails(true);
                    Setparticles(true);
                }

                // The z rotation is sampled before and after LookAt2D and the change is wrapped
                // into -180..180. For example, 350 to 10 gives -340, which wraps to 20; that
                // positive value sets x scale -1, mirroring the drift particles to the turn
                // direction.
                rotTmp = transform.eulerAngles.z;
                rb.LookAt2D(_slingPoint);
                rotTmp = transform.eulerAngles.z - rotTmp;
                v3tmp = Vector3.one;
                if (rotTmp > 180)
                {
                    rotTmp -= 360;
                }
                else if (rotTmp < -180)
                {
                    rotTmp += 360;
                }
                v3tmp.x = rotTmp > 0 ? -1 : 1;
                _particleDrift.transform.localScale = v3tmp;
            }
        }
        else
        {
            screech_audio.Stop();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (!isPlaying) {
            return;
        }

        if(collision.CompareTag("SlingPoint"))
		{
            // Entering a different sling point re-enables perfect-exit scoring. Every entry adds a
            // point to the score, including re-entering the same point.
            if (_slingPoint != collision.transform) {
                _isSlingCheckedPerfect = false;
            }

            _slingPoint = collision.transform;
			isDetectedSlingPoint = true;
            ScoreHandler.instance.score++;
        }else if(collision.CompareTag("HeightChange"))
		{
            if (Mathf.Abs(collision.transform.position.z - transform.position.z) <= 1.1f * LevelController.instance.heightDelta) {
                ChangeHeight(collision.transform.position.z);
            }
		}
        else if (collision.CompareTag("Wall")) {
            // The car sits half a layer below its layer's z, so a wall on its own layer differs by
            // 0.5 layers and kills it. For example, with heightDelta 2 and the car at -1, a wall
            // at z 0 differs by 1 < 1.02, but a wall at z 2 differs by 3 and is ignored.
            if (Mathf.Abs(collision.transform.position.z - transform.position.z) < 0.51f * LevelController.instance.heightDelta) {
                Death();
            }
        }else if(collision.CompareTag("Star")) {
            collision.gameObject.SetActive(false);
            ScoreHandler.instance.specialPoints++;
        }
    }

    void OnTriggerExit2D(Collider2D collision)
	{
        if (collision.transform.CompareTag("SlingPoint")) {
            // Only the tracked sling point clears the grab target, so when triggers overlap, the
            // last one entered stays active until it is left.
            if (collision.transform == _slingPoint) {
                isDetectedSlingPoint = false;
                _slingPoint = null;
            }
        }
	}

	void Death()
	{
        rb.velocity = Vector2.zero;
        isPlaying = false;

        _particleDrift.Stop();
        _particleSmoke.Stop();
        _particleDeath.Play();

        crash_audio.Play();
        screech_audio.Stop();
        GameplayController.instance.Death();
    }

    void ChangeHeight(float posZ)
	{
        // The target z is half a layer below the trigger, and the car moves only if that target is
        // below its current z. With heightDelta 1, a trigger at z 0 and the car at -0.5, the
        // target -0.5 is not lower, so nothing moves.
        if ((posZ - LevelController.instance.heightDelta * 0.5f) >= transform.position.z) {
            return;
        }
        Vector3 v = transform.position;
        v.z = posZ - LevelController.instance.heightDelta * 0.5f;
        transform.position = v;
    }

	void Attach()
	{
		if (_slingPoint == null)
		{
			return;
		}
		// Grabs are limited to sling points within _radiusSlingPointMax in the XY plane, 3.28 by
		// default, and the joint starts at the current distance.
		if(Vector2.Distance(transform.position, _slingPoint.position) > _radiusSlingPointMax)
		{
			return;
		}

        // Clearing this flag ends a running CorrectAngleCoroutine loop, so it does not keep
        // turning the car during the swing.
        isAngleCorrecting = false;
        isRotate = true;
	    _distanceJoint.connectedAnchor = _slingPoint.position;
        _distanceJoint.distance = Vector2.Distance(transform.position, _slingPoint.position);
        _distanceJoint.enabled = true;

        _isLineShow = true;
        swoosh_audio.Play();
        StartCoroutine(ShowLine());
    }

    void Detach()
    {
        _isLineShow = false;
        _lineRenderer.positionCount = 0;

        isRotate = false;
        _distanceJoint.enabled = false;

        // The heading is rounded to the nearest multiple of 90. For z 130 the remainder 40 gives a
        // target of 90; for z 140 the remainder 50 becomes -40, giving 180. Exactly 45 is not
        // above 1 after division, so it rounds down.
        angleCorrection = transform.eulerAngles.z % 90;
        angleCorrection += Mathf.Abs(angleCorrection / 45) > 1 ? -90 : 0;

        rotationTarget = transform.eulerAngles.z - angleCorrection;

        if(_slingPoint && !_isSlingCheckedPerfect) {
            if (IsSlingExitPerfect()) {
                _perfectSlings++;
            }
            else {
                _perfectSlings = 0;
            }
            UIController.instance.SetPerfectCount(_perfectSlings);
        }

        // The correction starts only after scoring, because IsSlingExitPerfect reads the rotation
        // before it changes.
        StartCoroutine(CorrectAngleCoroutine());
        Setparticles(false);

        SetTrails(false);
    }

    /// <summary>
    /// Draws a two-point rope whose far end advances from the car toward the sling point. Lerp
    /// clamps progress at 1, so with a speed of 5 the rope reaches the point after 0.2 s. The loop
    /// ends when Detach clears _isLineShow.
    /// </summary>
    IEnumerator ShowLine() {
        _lineRenderer.positionCount = 2;
        float pointer = 0.0f;
        while (_isLineShow) {
            v3tmp = transform.position; v3tmp.z -= 0.02f;
            _lineRenderer.SetPosition(0, v3tmp);
            v3tmp = _slingPoint.position; v3tmp.z -= 0.02f;
            _lineRenderer.SetPosition(1, Vector3.Lerp(transform.position, v3tmp, pointer));
            pointer += Time.deltaTime * _slingLineSpeed;
            yield return null;
        }
    }

    /// <summary>
    /// Eases rotation from its starting value to rotationTarget over 1/angleSpeed seconds using
    /// MoveRotation. Differences of 0.01 degrees or less skip the loop. The flag prevents
    /// overlapping runs and lets Attach or SetPosition stop a run midway.
    /// </summary>
    IEnumerator CorrectAngleCoroutine()
	{
        if (!isAngleCorrecting) {
            isAngleCorrecting = true;
            float rot = transform.eulerAngles.z;

            if (Mathf.Abs(rot - rotationTarget) > 0.01f) {
                float rotCrrnt = transform.eulerAngles.z;
                float i = 0;
                while (i < 1 && isAngleCorrecting) {
                    i += Time.deltaTime * angleSpeed;
                    rotCrrnt = Mathf.LerpUnclamped(rot, rotationTarget, i);
                    rb.MoveRotation(rotCrrnt);
                    yield return new WaitForEndOfFrame();
                }
            }

            isAngleCorrecting = false;
        }
    }

    /// <summary>
    /// Turning trails on takes an object from PoolManager and parents it to the car at the
    /// template's pose. Turning them off only unparents the object, leaving the trail where it was
    /// drawn.
    /// </summary>
    void SetTrails(bool isOn) {
        if (isOn) {
            _isTrailsOn = true;

            _trailsCurrent = PoolManager.Get(_trails);
            _trailsCurrent.transform.SetParent(transform);
            _trailsCurrent.transform.position = _trails.transform.position;
            _trailsCurrent.transform.rotation = _trails.transform.rotation;
            _trailsCurrent.SetActive(true);
        }
        else {
            _isTrailsOn = false;

            if (_trailsCurrent) {
                _trailsCurrent.transform.SetParent(null);
            }
        }
    }

    void Setparticles(bool isDrift)
    {
        if (isDrift)
        {
            _particleDrift.Play();
        }
        else
        {
            _particleDrift.Stop();
        }
    }

    public void LevelUp(float alignPos, bool isCoordX, float length)
    {
        // Each level-up raises the target speed by 10 percent, compounding: 10 becomes 11, then
        // 12.1.
        speed *= 1.1f;
        UIController.instance.LeveUp();
        StartCoroutine(LevelUpRoadMoving(alignPos, isCoordX, length));
    }

    /// <summary>
    /// Runs until the car has travelled length along y when isCoordX is true, otherwise along x.
    /// Each frame it holds _cForce at twice speed and moves the other coordinate a deltaTime
    /// fraction toward alignPos. Afterwards Update eases _cForce back down at force per second.
    /// </summary>
    IEnumerator LevelUpRoadMoving(float alignPos, bool isCoordX, float length)
    {
        float startPos = isCoordX ? transform.position.y : transform.position.x;
        Vector3 pos = transform.position;
        while (Mathf.Abs(isCoordX ? transform.position.y - startPos : transform.position.x - startPos) < length)
        {
            _cForce = speed * 2;
            pos = transform.position;
            if (isCoordX)
            {
                pos.x = Mathf.Lerp(pos.x, alignPos, Time.deltaTime);
            }
            else
            {
                pos.y = Mathf.Lerp(pos.y, alignPos, Time.deltaTime);
            }

            rb.position = pos;

            yield return null;
        }
    }

    public void SetPosition(Vector3 pos, Quaternion rot) {
        pos.z -= LevelController.instance.heightDelta * 0.5f;

        // Detach ends any swing, rope and scoring, then starts a correction coroutine. Clearing
        // isAngleCorrecting stops that coroutine, so it cannot turn the car away from the new
        // rotation.
        Detach();
        isAngleCorrecting = false;

        transform.position = pos;
        transform.rotation = rot;

        rb.velocity = Vector2.zero;
    }

    private bool IsSlingExitPerfect() {
        // The z angle modulo 180 is bucketed into 45-degree steps, and buckets 0 and 4 mean the
        // car faces within 22.5 degrees of the y axis, so the gap is measured in x. For example, z
        // 170 gives 3.78, which rounds to 4, so the x gap is used.
        int rot = Mathf.RoundToInt((transform.eulerAngles.z % 180) / 45);

        bool isHorizontal = (rot == 0 || rot == 4);

        float dist = 0;
        if (isHorizontal) {
            dist = Mathf.Abs(_slingPoint.position.x - transform.position.x);
        }
        else {
            dist = Mathf.Abs(_slingPoint.position.y - transform.position.y);
        }

        _isSlingCheckedPerfect = true;
        return Mathf.Abs(_perfectDriftDistance - dist) <= _perfectDriftDelta;
    }

    IEnumerator CarSpriteRotation() {
        _isCarSpriteRotate = true;
        while (_isCarSpriteRotate) {
            _carSpriteRotation = _carSpriteTransform.eulerAngles;
            // With the default multiplier, the sprite leans by a fifth of the signed angle toward
            // the sling point: a point 90 degrees to the left gives an 18 degree lean, reached at
            // no more than _driftAngleSpeed degrees per second. Without a swing the target is 0,
            // so the sprite straightens.
            _carSpriteRotation.z = Vector2.SignedAngle(transform.up, isRotate ? _slingPoint.position - transform.position : transform.up ) * _driftAngleMultiplier;
            _carSpriteTransform.localRotation = Quaternion.RotateTowards(_carSpriteTransform.localRotation, Quaternion.Euler(_carSpriteRotation), Time.deltaTime * _driftAngleSpeed);
            yield return true;
        }
    }
}
