// Stands in for the EasyTouch touch-input plug-in (namespace HedgehogTeam.EasyTouch): its static
// gesture events and Gesture.deltaPosition. Nothing reads a touch screen here; the start raises the
// events from typed input through the public Raise* methods.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 deltaPosition;
    }

    public class EasyTouch : MonoBehaviour
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);
        public delegate void DoubleTapHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;
        public static event DoubleTapHandler On_DoubleTap;

        public static void RaiseTouchStart(Gesture gesture)
        {
            var handler = On_TouchStart;
            if (handler != null) handler(gesture);
        }

        public static void RaiseSwipe(Gesture gesture)
        {
            var handler = On_Swipe;
            if (handler != null) handler(gesture);
        }

        public static void RaiseSwipeEnd(Gesture gesture)
        {
            var handler = On_SwipeEnd;
            if (handler != null) handler(gesture);
        }

        /// <summary>Drops every handler (a new start, after EngineHost.Reset, begins with none).</summary>
        public static void ClearHandlers()
        {
            On_TouchStart = null;
            On_Swipe = null;
            On_SwipeEnd = null;
            On_DoubleTap = null;
        }

        public static void RaiseDoubleTap(Gesture gesture)
        {
            var handler = On_DoubleTap;
            if (handler != null) handler(gesture);
        }
    }
}
