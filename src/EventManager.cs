/*
 * Routes named events between scene objects through a single EventManager component found in the
 * scene. Listeners register under a string key, with either no argument or one object argument.
 * Each key maps to one shared UnityEvent that collects its listeners, and triggering the key
 * invokes every listener added under it. The two kinds of events live in separate dictionaries, so
 * a name used with the _1 methods is a different event from the same name used with the plain
 * methods. Helper methods build the item, equipment and kill event keys by prefixing an id.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Events;

namespace TORVARIO
{
    public class EventManager : MonoBehaviour
    {
        /// <summary>
        /// Maps an event name to the single UnityEvent that holds all no-argument listeners for it.
        /// StartListening fills it on demand.
        /// </summary>
        private Dictionary<string, UnityEvent> eventDictionary;
        private Dictionary<string, MyEvent_1> eventDictionary_1;//带有一个参数

        private static EventManager eventManager;

        /// <summary>
        /// On first access this finds the component in the scene and creates both dictionaries. If
        /// no component is active, it logs an error and returns null, and the static methods below
        /// then fail when they read the dictionary.
        /// </summary>
        public static EventManager instance
        {
            get
            {
                if (!eventManager)
                {
                    eventManager = FindObjectOfType(typeof(EventManager)) as EventManager;

                    if (!eventManager)
                    {
                        Debug.LogError("There needs to be one active EventManger script on a GameObject in your scene.");
                    }
                    else
                    {
                        eventManager.Init();
                    }
                }

                return eventManager;
            }
        }

        void Init()
        {
            // Checking one dictionary covers both, because they are only ever created together
            // here.
            if (eventDictionary == null)
            {
                eventDictionary = new Dictionary<string, UnityEvent>();
                eventDictionary_1 = new Dictionary<string, MyEvent_1>();
            }
        }

        public static void StartListening(string eventName, UnityAction listener)
        {
            UnityEvent thisEvent = null;
            // The first listener for a name creates its event, and later listeners join that
            // event. For example, two StartListening calls for "A" give one event with two
            // listeners.
            if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
            {
                thisEvent.AddListener (listener);
            } 
            else
            {
				thisEvent = new UnityEvent();
                thisEvent.AddListener (listener);
                instance.eventDictionary.Add (eventName, thisEvent);
            }
        }

        public static void StopListening(string eventName, UnityAction listener)
        {
            // This reads the field rather than instance, so a call made after the manager is gone
            // does not search the scene or log the error. It simply does nothing.
            if (eventManager == null) return;
            UnityEvent thisEvent = null;
            if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
            {
                thisEvent.RemoveListener (listener);
            }
        }

        public static void TriggerEvent(string eventName)
        {
            UnityEvent thisEvent = null;
            // A name that never had a listener registered is ignored without error.
            if (instance.eventDictionary.TryGetValue (eventName, out thisEvent))
            {
                thisEvent.Invoke();
            }
        }
        public static void StartListening_1(string eventName, UnityAction<object> listener)
        {
            MyEvent_1 thisEvent = null;
            if (instance.eventDictionary_1.TryGetValue(eventName, out thisEvent))
            {
                thisEvent.AddListener(listener);
            }
            else
            {
                thisEvent = new MyEvent_1();
                thisEvent.AddListener(listener);
                instance.eventDictionary_1.Add(eventName, thisEvent);
            }
        }

        public static void StopListening_1(string eventName, UnityAction<object> listener)
        {
            if (eventManager == null) return;
            MyEvent_1 thisEvent = null;
            if (instance.eventDictionary_1.TryGetValue(eventName, out thisEvent))
            {
                thisEvent.RemoveListener(listener);
            }
        }

        /// <summary>
        /// ob is handed unchanged to every one-argument listener of eventName, and each listener
        /// must cast it itself.
        /// </summary>
        public static void TriggerEvent_1(string eventName,object ob)
        {
            MyEvent_1 thisEvent = null;
            if (instance.eventDictionary_1.TryGetValue(eventName, out thisEvent))
            {
                thisEvent.Invoke(ob);
            }
        }

        /// <summary>
        /// For example, id "7" gives "ITEMDATA7". EveryplayCtl subscribes to a key built this way.
        /// </summary>
        public static string getItemdataEventStr(string iditem){
            return "ITEMDATA" + iditem;
        }
        
        public static string getEquipdataEventStr(string iditem){
            return "EQUIPDATA" + iditem;
        }

        public static string getTaskKillEnemyEventStr(string iditem){
            return "KILL" + iditem;
        }
        
    }

    /// <summary>
    /// A concrete subclass of UnityEvent&lt;object&gt;, used as the dictionary value type for
    /// one-argument events.
    /// </summary>
    public class MyEvent_1 : UnityEvent<object> {

    }
}
