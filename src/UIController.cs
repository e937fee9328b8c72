/*
 * Switches the game panels in response to GameplayController state changes. On DEATH it hides the
 * game panel and runs a countdown that drains the second-chance fill image from 1 to 0 over
 * _timeSecondChance seconds. Pressing the second-chance button restores the car, returns to PLAY
 * and ends the countdown by zeroing timer. The class also shows a level-up panel for a fixed time
 * and a perfect-count label that stays up while new counts keep arriving.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;

public class UIController : SingletonMono<UIController>
{
    [SerializeField]
    private GameObject _panelGame;
    [SerializeField]
    private GameObject _panelDeath;
    [SerializeField]
    private Image _imageFillSecondChance;
    [SerializeField]
    private GameObject _buttonSecondChance;

    [SerializeField]
    private GameObject _panelLevelUp;
    [SerializeField]
    private float _levelUpTime;

    [SerializeField]
    private float _timeSecondChance;

    [SerializeField]
    private Text _textPerfect;
    [SerializeField]
    private float _textPerfectTime;

    private float timer;

    private float _timerPerfect;
    private bool _isPerfectShowing;

    void Awake()
    {
    }

    void Start()
    {
        // Subscribing in Start relies on GameplayController's Awake having already set instance.
        GameplayController.instance.onSatateChanged += OnStateChanged;
    }

    void OnDestroy()
    {
        // The controller may already be destroyed, for example during scene unload, so it is
        // checked before unsubscribing.
        if (GameplayController.instance)
        {
            GameplayController.instance.onSatateChanged -= OnStateChanged;
        }
    }

    private void OnStateChanged(states state)
    {
        switch (state)
        {
            case states.MENU:
                _panelGame.SetActive(false);
                _panelDeath.SetActive(false);
                break;
            case states.PLAY:
                _panelGame.SetActive(true);
                _panelDeath.SetActive(false);
                break;
            case states.DEATH:
                _panelGame.SetActive(false);
                StartCoroutine(SecondChance());
                break;
        }
    }

    public void OnClickPlay()
    {
        GameplayController.instance.Play();
    }

    public void OnClickSecondChance()
    {
        SecondChanceCallback();
        // Zeroing timer makes the SecondChance loop exit on its next frame.
        timer = 0;
    }

    public void OnClickReload()
    {
        GameplayController.instance.Reload();
    }

    private void SecondChanceCallback()
    {
        BramerexGameManager.instance.oneMoreChanceUsed = true;
        LevelController.instance.ResetCar();
        GameplayController.instance.Play();
        // Restores the car first, then switches to PLAY, whose state event re-shows the game
        // panel.
        GUIManager.instance.HideOneMoreChanceGUI();
    }

    public void LeveUp()
    {
        StartCoroutine(LevelUpShow());
        ColorsManager.instance.ChangeCameraColor();
    }

    IEnumerator SecondChance()
    {
        timer = 1;
        _buttonSecondChance.SetActive(true);

        while (timer > 0)
        {
            _imageFillSecondChance.fillAmount = timer;
            // Each frame the fill drops by deltaTime / _timeSecondChance. For example, with 5
            // seconds it falls 0.2 per second and reaches 0 after 5 seconds.
            timer -= Time.deltaTime * (1 / _timeSecondChance);
            yield return null;
        }
    }

    private IEnumerator LevelUpShow()
    {
        _panelLevelUp.SetActive(true);
        yield return new WaitForSeconds(_levelUpTime);
        _panelLevelUp.SetActive(false);
    }

    /// <summary>
    /// Each call resets the display timer, so a running ShowPerfectText keeps the label up longer
    /// instead of starting a second coroutine. A count of 0 blanks the text without starting one.
    /// </summary>
    public void SetPerfectCount(int count)
    {
        _textPerfect.text = count > 0 ? "完美: " + count : string.Empty;
        _timerPerfect = _textPerfectTime;

        if (count > 0 && !_isPerfectShowing)
        {
            StartCoroutine(ShowPerfectText());
        }
    }

    private IEnumerator ShowPerfectText()
    {
        _isPerfectShowing = true;
        _textPerfect.gameObject.SetActive(true);

        while (_timerPerfect > 0)
        {
            _timerPerfect -= Time.deltaTime;
            yield return null;
        }

        _textPerfect.gameObject.SetActive(false);
        _isPerfectShowing = false;
    }
}
