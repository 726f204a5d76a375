using UnityEngine;

public sealed class BotController : MonoBehaviour
{
    private BotState[] states;
    private BotState currentState;

    public BotState CurrentState
    {
        get { return currentState; }
    }

    public void SetState<T>() where T : BotState
    {
        if (states == null) {
            states = GetComponents<BotState>();

            foreach (var state in states)
                state.OnInit();
        }

        if (currentState != null)
            currentState.OnExit();

        // OnEnter may set another state; the one entered last stays current.
        currentState = GetComponent<T>();
        currentState.OnEnter();
    }

    private void FixedUpdate()
    {
        if (currentState != null)
            currentState.OnFixedUpdate();
    }
}
