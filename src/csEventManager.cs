/*
 * Maps integer event ids to UnityEvents as a singleton. StartListening creates an event on first
 * use of an id, StopListening removes a listener, and TriggerEvent invokes every listener of an
 * id. Ids that were never registered are ignored by StopListening and TriggerEvent. The dictionary
 * is created in Awake, so calls made before this object's Awake find it null.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;

public class csEventManager : MonoBehaviour
{
    private Dictionary<int, UnityEvent> eventDictionary;

    private static csEventManager inst;

    public static csEventManager Inst { get { return inst; } }

    private void Awake()
    {
        inst = this;
        Init();
    }

    void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<int, UnityEvent>();
        }
    }


    public void StartListening(int eventID, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        // Entries are created lazily and are never removed, so an event emptied by StopListening
        // stays in the dictionary.
        if (eventDictionary.TryGetValue(eventID, out thisEvent))
        {
            thisEvent.AddListener(listener);
        }
        else
        {
            thisEvent = new UnityEvent();
            thisEvent.AddListener(listener);
            eventDictionary.Add(eventID, thisEvent);
        }
    }
    

    public void StopListening(int eventID, UnityAction listener)
    {
        UnityEvent thisEvent = null;
        if (eventDictionary.TryGetValue(eventID, out thisEvent))
        {
            thisEvent.RemoveListener(listener);
        }
    }

    public void TriggerEvent(int eventID)
    {
        UnityEvent thisEvent = null;
        if (eventDictionary.TryGetValue(eventID, out thisEvent))
        {
            thisEvent.Invoke();
        }
    }
}
