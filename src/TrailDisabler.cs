/*
 * Deactivates its own GameObject once none of its child trail renderers is visible to any camera,
 * checking every _checkDelay seconds while enabled. Re-enabling restarts the checks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrailDisabler : MonoBehaviour
{
    [SerializeField] float _checkDelay = 0.5f;
    TrailRenderer[] _trails;
    bool _isCheck;
    WaitForSeconds _wfs;
	
	void Awake () {
        _trails = GetComponentsInChildren<TrailRenderer>();
        // The wait object is built once, so changing _checkDelay after Awake has no effect.
        _wfs = new WaitForSeconds(_checkDelay);
    }

    private void OnEnable() {
        _isCheck = true;
        StartCoroutine(Check());
    }

    private void OnDisable() {
        _isCheck = false;
    }

    IEnumerator Check() {
        bool isDisable = true;
        while (_isCheck) {
            yield return _wfs;
            isDisable = true;
            // With no trail renderers the check finds nothing visible, so the object turns off
            // after the first delay.
            for (int i = 0; i < _trails.Length; i++) {
                if (_trails[i].isVisible) {
                    isDisable = false;
                }
            }
            if (isDisable) {
                _isCheck = false;
                this.gameObject.SetActive(false);
            }
        }
    }
}
