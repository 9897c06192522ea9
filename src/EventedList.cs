/*
 * A List that records an index-stamped event for each Add, RemoveAt and Remove made through its
 * own methods; nothing here clears Events or records CLEAR.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventedList<T> : System.Collections.Generic.List<T> {


    public List<RepeaterEvent> Events;

    public EventedList()
    {
        Events = new List<RepeaterEvent>();
    }

    /// <summary>
    /// Count is read before base.Add, so the index is where the new item lands: on a 3-item list it
    /// records ADD 3.
    /// </summary>
    public void Add(T obj)
    {
        Events.Add(new RepeaterEvent
        {
            op = RepeaterOperation.ADD,
            index = Count
        });
        base.Add(obj);

    }
    public void RemoveAt(int index)
    {
        Events.Add(new RepeaterEvent
        {
            op = RepeaterOperation.REMOVE,
            index = index
        });
        base.RemoveAt(index);
    }
    /// <summary>
    /// An item not in the list records nothing; otherwise the index of its first occurrence is
    /// recorded before it is removed.
    /// </summary>
    public void Remove(T toRemove)
    {
        var index = IndexOf(toRemove);
        if (index < 0)
            return;
        Events.Add( new RepeaterEvent {
            op = RepeaterOperation.REMOVE,
            index = index
        });
        base.Remove(toRemove);
    }
}

[System.Serializable]
public struct RepeaterEvent
{
    public RepeaterOperation op;
    public int index;
}

public enum RepeaterOperation
{
    ADD,
    REMOVE,
    CLEAR
}
