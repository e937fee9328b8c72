/*
 * Gives a sprite a drop shadow. The shadow is a child copy of the sprite at quarter scale, black
 * at 30 percent alpha, placed at the parent's world position plus offset and pushed depth further
 * in z. Awake reuses an existing child with the generated name or builds a new one. OnEnable can
 * reposition the shadow once or start a per-frame follow loop, which OnDisable stops. The shadow
 * is hidden whenever the game manager reports the shop state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(SpriteRenderer))]
public class ShadowParallax : MonoBehaviour {
    [SerializeField] Vector2 offset;
    [SerializeField] float depth = 0.01f;
    [SerializeField] bool isUpdateOnEnable;
    [SerializeField] bool isUpdate;
    SpriteRenderer spr;
    private const string GO_NAME = "[Generated] Shadow";
    private Transform _shadow;
    private Vector3 pos;

    private bool _isUpdateNow;

    void Awake () {
        // Looking up the child by name means a shadow that already exists is reused rather than
        // duplicated.
        _shadow = transform.Find(GO_NAME);
        
        if (_shadow == null) {
            _shadow = new GameObject().transform;
            _shadow.SetParent(transform);
            _shadow.gameObject.name = GO_NAME;
            SetPosition();
            _shadow.localEulerAngles = Vector3.zero;
            _shadow.localScale = new Vector3(0.25f, 0.25f, 1);
            spr = _shadow.gameObject.AddComponent<SpriteRenderer>();
            spr.sprite = GetComponent<SpriteRenderer>().sprite;
            Color c = Color.black;
            c.a = 0.3f;
            spr.color = c;
        } else {
            spr = _shadow.GetComponent<SpriteRenderer>();
        }
    }

    private void Update() {
        if (BramerexGameManager.instance.gameState == BramerexGameManager.GameState.shop) {
            spr.enabled = false;
        } else {
            spr.enabled = true;
        }
    }

    void OnEnable() {
        if (isUpdateOnEnable) {
            SetPosition();
        }
        if (isUpdate) {
            _isUpdateNow = true;
            StartCoroutine(Updater());
        }
    }

    void OnDisable() {
        _isUpdateNow = false;
    }

    IEnumerator Updater() {
        while (_isUpdateNow) {
            SetPosition();
            yield return null;
        }
    }

    void SetPosition() {
        // The offset is added in world axes, so the shadow sits in the same world direction
        // however the parent is rotated.
        pos.x = transform.position.x + offset.x;
        pos.y = transform.position.y + offset.y;
        pos.z = transform.position.z + depth;
        _shadow.position = pos;
    }
}
