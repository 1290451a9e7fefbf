/*
 * Tracks which pop-up windows are open in a dictionary keyed by the window object; only the keys
 * matter, since every stored value is true. The instance property finds or creates the component
 * and then calls init, so the dictionary exists only after instance has been read. Opening
 * activates a window and moves it last among its siblings so it draws on top; closing deactivates
 * it and drops its key. reset hides every tracked window that still exists and empties the
 * dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

namespace TORVARIO
{
    public class ModelWindowCtl : MonoBehaviour
    {
        private Dictionary<GameObject, bool> activeWindows;
        #region singleton
        private static ModelWindowCtl _instance;

        /// <summary>
        /// Reports whether a controller has already been obtained, without creating one the way
        /// instance does.
        /// </summary>
        public static bool isActive
        {
            get
            {
                return _instance != null;
            }
        }
        public static ModelWindowCtl instance
        {
            get
            {

                if (_instance == null)

                {

                    // A controller already in the scene is preferred; a new persistent GameObject
                    // is made only when none is found.
                    _instance = FindObjectOfType(typeof(ModelWindowCtl)) as ModelWindowCtl;

         

                    if (_instance == null)

                    {

                        GameObject go = new GameObject("_ModelWindowCtl");

                        DontDestroyOnLoad(go);

                        _instance = go.AddComponent<ModelWindowCtl>();

                    }
                
                    // init runs for both a found and a newly created controller; every other
                    // member needs activeWindows, so the controller must first be reached through
                    // this property.
                    _instance.init();



                }

                return _instance;

            }

         



        }
        void init()
        {
            activeWindows = new Dictionary<GameObject, bool>();
        }





#endregion
        public void onAddActiveWindow(GameObject window)
        {
            window.SetActive(true);
            window.transform.SetAsLastSibling();
            // This is indexer assignment, so opening a window that is already open only
            // re-activates it and moves it to the top; the count does not change.
            activeWindows[window] = true;
        }

        public void onRemoveWindow(GameObject window)
        {
            window.SetActive(false);
            // Removing an untracked window still deactivates it; Remove just returns false.
            activeWindows.Remove(window);
        }

        public bool getActive(GameObject window)
        {
            return activeWindows.ContainsKey(window);

        }


        //开窗或关窗,开关的动画确定
        public void OnTrigger(GameObject window)
        {
            // Toggle: a tracked window closes and an untracked one opens.
            if (getActive(window))
            {
                onRemoveWindow(window);
            }
            else
            {
                onAddActiveWindow(window);
            }
        }

        //开窗或关窗,开关的动画确定
        public void OnTrigger(GameObject window, bool isActive)
        {

            if (isActive)
            {
                onAddActiveWindow(window);
            }
            else
            {
                onRemoveWindow(window);
            }
        }

        public int getActiveWindowCount()
        {
            return activeWindows.Count;
        }

        //给新开局用,重置所有窗口
        public void reset()
        {

            //窗口
            foreach (KeyValuePair<GameObject, bool> a in activeWindows)
            {

                // Unity's bool conversion is false for destroyed objects, so windows destroyed
                // after they were opened are skipped.
                if (a.Key)
                {
                    a.Key.SetActive(false);
                }
            }

            // Clear comes after the loop because changing the dictionary while enumerating it
            // would throw.
            activeWindows.Clear();


        }
    }
}
