using UnityEngine;

/// <summary>
/// A state of the bot, a component of the enemy truck run by its BotController.
/// </summary>
public abstract class BotState : MonoBehaviour
{
    public Bumper BumperObject
    {
        get { return GetComponent<Bumper>(); }
    }

    public BotController BotController
    {
        get { return GetComponent<BotController>(); }
    }

    public BumperFinder BumperFinder
    {
        get { return ServiceLocator.GetService<BumperFinder>(); }
    }

    public virtual void OnInit()
    {
    }

    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }

    public virtual void OnFixedUpdate()
    {
    }
}
