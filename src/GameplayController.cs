/*
 * Holds the session's single game state, which is MENU, PLAY or DEATH. Awake keeps the first
 * instance across scene loads and destroys any later copies. Every state change goes through
 * ChangeState, which raises onSatateChanged. Play moves MENU or DEATH to PLAY, Death moves PLAY to
 * DEATH, and Reload returns to MENU, disposes pooled objects and reloads the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class GameplayController : MonoBehaviour
{
    public event System.Action<states> onSatateChanged;

    private static GameplayController _instance;
    public static GameplayController instance
    {
        get
        {
            return _instance;
        }
    }

    private states _state;
    public states state
    {
        get { return _state; }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            _instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
        ChangeState(states.MENU);
    }

    public void Play()
    {
        if (_state == states.DEATH)
        {
            ChangeState(states.PLAY);
        }
        else if (_state == states.MENU)
        {
            ChangeState(states.PLAY);
        }
    }

    public void Death()
    {
        // GameOver is called before the state check, so a call outside PLAY still reaches
        // BramerexGameManager even though the state stays the same.
        BramerexGameManager.instance.GameOver(0f);
        if (_state == states.PLAY)
        {
            ChangeState(states.DEATH);
        }
    }

    private void ChangeState(states state)
    {
        _state = state;
        if (onSatateChanged != null)
            onSatateChanged(_state);
    }

    public void Reload()
    {
        // The MENU event fires before the reload, while the current scene's listeners are still
        // subscribed.
        ChangeState(states.MENU);
        PoolManager.DisposeAll();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
