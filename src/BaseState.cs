public abstract class BaseState
{
    public virtual void OnEnter()
    {
    }

    public virtual void OnExit()
    {
    }

    // Called every frame by Managers.Update.
    public virtual void OnUpdate()
    {
    }
}
