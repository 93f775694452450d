/*
 * Routes named, parameterless events between scripts through one scene object that holds a
 * string-keyed table of UnityEvents. Listeners register under a name, and a later TriggerEvent
 * with that name invokes them all. Names nobody registered are ignored. Every static call reaches
 * the table through Instance, which searches the scene on first use and creates the table only
 * once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class EventManager : MonoBehaviour
{
    private static EventManager eventManager;
    private Dictionary<string, UnityEvent> eventDictionary;

    public static EventManager Instance
    {
        get
        {
            // Unity's null check treats a destroyed object as missing, so after a scene load the
            // new scene's manager is found.
            if (!eventManager)
            {
                eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;
            }

            if (!eventManager)
            {
                Debug.LogError("There needs to be One Active Eventmanager sctript on gameObejct in Your Scene");
            }
            else
            {
                // Runs on every access, but Init only builds the dictionary while it is still
                // null.
                eventManager.Init();
            }

            return eventManager;
        }
        set
        {
            eventManager = value;
        }

    }

    void Init()
    {
        if (eventDictionary == null)
        {
            eventDictionary = new Dictionary<string, UnityEvent>();
        }
    }

    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityEvent tempEvent = null;
        Debug.Log("Adding " + eventName + " Event in Dictionary");
        if (Instance.eventDictionary.TryGetValue(eventName, out tempEvent))
        {
            tempEvent.AddListener(listener);
        }
        else
        {
            tempEvent = new UnityEvent();
            tempEvent.AddListener(listener);
            Instance.eventDictionary.Add(eventName, tempEvent);
        }
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        // Checks the cached field rather than Instance, so a call while no manager is cached skips
        // the scene search and its error log.
        if (eventManager == null) return;

        UnityEvent tempEvent = null;
        if (Instance.eventDictionary.TryGetValue(eventName, out tempEvent))
        {
            tempEvent.RemoveListener(listener);
        }
    }

    public static void TriggerEvent(string eventName)
    {
        UnityEvent tempEvent = null;
        Debug.Log("Trigger " + eventName + " Event in Dictionary");
        if (Instance.eventDictionary.TryGetValue(eventName, out tempEvent))
        {
            tempEvent.Invoke();
        }
    }
}
