/*
 * Base for scene modules driven by BaseController. Each public lifecycle call sets its flag before
 * calling the protected hook that subclasses override, so the hook already sees the new state.
 * Order sets the calling order.
 */
using UnityEngine;

public class BaseModule : MonoBehaviour
{
    protected bool isBegun = false;
    protected bool isPaused = false;

    public void Begin()
    {
        isBegun = true;
        DoBegin();
    }

    public void End()
    {
        isBegun = false;
        DoEnd();
    }

    #region Pause & Resume
    public void Pause()
    {
        isPaused = true;
        DoPause();
    }

    public void Resume()
    {
        isPaused = false;
        DoResume();
    }

    protected virtual void DoPause()
    {
    }

    protected virtual void DoResume()
    {
    }
    #endregion

    protected virtual void DoBegin()
    {
    }

    protected virtual void DoEnd()
    {
    }

    #region Properties
    public virtual int Order
    {
        get; set;
    }
    #endregion
}
