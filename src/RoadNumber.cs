/*
 * Shows the level's current road turn count on an upright label that scales with its parent, and
 * fires the Animator's Play trigger when an object tagged Player enters.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoadNumber : MonoBehaviour {
	Animator _anim;
    private float _scale;
    private Text _text;

    private void Awake() {
		_text = GetComponentInChildren<Text>();
		_anim = GetComponent<Animator>();
        _scale = transform.localScale.x;
    }

    private void OnEnable() {
        // _scale is captured once in Awake, so every enable recomputes the scale from the original
        // factor instead of compounding it.
        transform.localScale = transform.parent.localScale * _scale;
        transform.eulerAngles = Vector3.zero;
        _text.text = LevelController.instance.roadTurnsCurrent.ToString();
    }

    private void OnTriggerEnter2D(Collider2D collision) {
		if(collision.CompareTag("Player")) {
            _anim.SetTrigger("Play");
        }
	}
}
