// Stands in for NGUI's EventDelegate: a callback kept in an event list such as UIToggle.onChange.
using System.Collections.Generic;

public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
    }

    public void Execute()
    {
        if (mCallback != null) mCallback();
    }

    // Runs every delegate of the list; callbacks may change the list meanwhile.
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (d != null) d.Execute();
        }
    }
}
