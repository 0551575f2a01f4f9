using System;
using System.Collections.Generic;
using UnityEngine;

public class Loom : MonoBehaviour
{
    private static readonly List<Action> actions = new List<Action>();

    // May be called from any thread; the action runs in the next Update on the main thread.
    public static void QueueOnMainThread(Action action)
    {
        lock (actions)
        {
            actions.Add(action);
        }
    }

    public void Update()
    {
        Action[] current;
        lock (actions)
        {
            current = actions.ToArray();
            actions.Clear();
        }
        foreach (Action action in current)
        {
            action();
        }
    }
}
