/*
 * Wraps Everyplay recording calls behind a singleton that forwards start, stop, pause and resume
 * only while isRec is set. isRec mirrors a toggle read from ItemDataCtl for the item id in
 * iditem_rec. init reads the toggle once and subscribes onEvent to that item's data event, so
 * every trigger of that event re-reads the toggle. On first access the instance is taken from the
 * scene or created on a GameObject that survives scene loads. OnDestroy removes the subscription.
 */
using UnityEngine;

namespace TORVARIO
{
    public class EveryplayCtl : MonoBehaviour
    {
        private static EveryplayCtl _instance;
        public static bool isActive
        {
            get
            {
                return _instance != null;
            }
        }
        public static EveryplayCtl instance
        {
            get
            {
                // init runs only when _instance had to be resolved here, so the subscription is
                // set up on first access rather than in Start.
                if (_instance == null)
                {

                    _instance = FindObjectOfType(typeof(EveryplayCtl)) as EveryplayCtl;

                    if (_instance == null)
                    {
                        GameObject go = new GameObject("_EveryplayCtl");
                        DontDestroyOnLoad(go);
                        _instance = go.AddComponent<EveryplayCtl>();
                    }
                    _instance.init();

                }
                return _instance;
            }
        }

        private bool isRec;
        private string iditem_rec = "31";

        private void init()
        {
            isRec = false;
            iditem_rec = "31";
            // Reads the toggle right away so that isRec is correct before any item data event
            // fires.
            onEvent();
            EventManager.StartListening(EventManager.getItemdataEventStr(iditem_rec), onEvent);
        }

        void OnDestroy()
        {
            EventManager.StopListening(EventManager.getItemdataEventStr(iditem_rec), onEvent);
        }

        void Start()
        {
            
        }

        private void onEvent()
        {
            Debug.Log("dfdfaa");
            if (ItemDataCtl.instance.getIsToggle(iditem_rec))
            {
                isRec = true;
            }
            else
            {
                isRec = false;
            }
        }

        public void StartRecording()
        {
            if (!isRec) return;
            Everyplay.StartRecording();
        }

        public void StopRecording()
        {
            if (!isRec) return;
            Everyplay.StopRecording();
            // Attaches the score from the game's data controller as metadata once the recording
            // has stopped.
            Everyplay.SetMetadata("score",GameCtl.instance.dataCtl.get_ScorePoint_tem());
        }

        public void PauseRecording()
        {
            if (!isRec) return;
            Everyplay.PauseRecording();
        }

        public void ResumeRecording()
        {
            if (!isRec) return;
            Everyplay.ResumeRecording();
        }

        /// <summary>
        /// Sharing, playback and Show do not check isRec.
        /// </summary>
        public void ShowSharingModal()
        {
            Everyplay.ShowSharingModal();
        }

        public void PlayLastRecording()
        {
            Everyplay.PlayLastRecording();
        }

        public void onShowEveryplay()
        {
            Everyplay.Show();
        }
    }
}
