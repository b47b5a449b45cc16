/*
 * Collects every BaseModule in the scene on Awake, sorts them, and passes Begin, End, Pause and
 * Resume on to each one. It also keeps its own begun and paused flags in step. Modules created
 * later are left out until Begin runs again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseController : MonoBehaviour
{
    protected bool isBegun = false;
    protected bool isPaused = false;

    protected List<BaseModule> scripts = new List<BaseModule>();

    void Awake()
    {
        Begin();
    }

    protected static int CompareModulesByOrder(BaseModule x, BaseModule y)
    {
        if (x == null)
        {
            if (y == null)
            {
                return 0;
            }
            else
            {
                return 1;
            }
        }
        else
        {
            if (y == null)
            {
                return -1;
            }
            else
            {
                // The arguments are reversed, so a higher Order runs first: orders 1, 5, 3 run as
                // 5, 3, 1, with null entries last.
                return y.Order.CompareTo(x.Order);
            }
        }
    }

    public void Begin()
    {
        // Replaces the list without ending the old set, so a repeated Begin rescans the scene.
        scripts = FindObjectsOfType(typeof(BaseModule)).Cast<BaseModule>().ToList();
        scripts.Sort(CompareModulesByOrder);
        isBegun = true;
        foreach (var script in scripts)
        {
            script.Begin();
        }
    }

    public void End()
    {
        isBegun = false;
        foreach (var script in scripts)
        {
            script.End();
        }
    }

    #region Pause & Resume
    public void Pause()
    {
        isPaused = true;
        foreach (var script in scripts)
        {
            script.Pause();
        }
    }

    public void Resume()
    {
        isPaused = false;
        foreach (var script in scripts)
        {
            script.Resume();
        }
    }
    #endregion
}
