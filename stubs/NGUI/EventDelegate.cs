// Stand-in for NGUI (EventDelegate, NGUITools): callback lists as NGUI components keep them, and the
// helpers the project calls.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;

    public EventDelegate(Callback callback) { mCallback = callback; }

    public void Execute() { if (mCallback != null) mCallback(); }

    // Every call adds an entry, even for a callback already in the list.
    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        var d = new EventDelegate(callback);
        list.Add(d);
        return d;
    }

    // Removes the first entry holding an equal callback (same target and method).
    public static bool Remove(List<EventDelegate> list, Callback callback)
    {
        int i = list.FindIndex(d => d.mCallback == callback);
        if (i < 0) return false;
        list.RemoveAt(i);
        return true;
    }

    // Runs each entry once, in order (entries added or removed meanwhile do not change this run).
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (var d in list.ToArray()) d.Execute();
    }
}

public static class NGUITools
{
    // The nearest T on trans or one of its parents, or null.
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (; trans != null; trans = trans.parent)
        {
            T c = trans.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }
}
