using UnityEngine;

/// <summary>
/// Holds the current state, set to INIT on start.
/// </summary>
public class StateMachine : MonoBehaviour
{
    public enum STATE { INIT, TITLE, GAME}
    public STATE currentState;

    // Start is called before the first frame update
    void Start()
    {
        currentState = STATE.INIT;
    }
}
