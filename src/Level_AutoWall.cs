/*
 * Lengthens eight edge rows of wall tiles around a level so they always reach past the camera
 * view, and can also grow them toward a target position with a colour gradient. onInitComplete
 * finds the row containers by child name and must run before StartAuto; any container still null
 * is skipped. Each frame, onCheck clones the last tile of each row further out while that tile is
 * on screen. onManualAddPos looks the rows up itself and adds a computed number of tiles, then
 * calls back.
 */
using UnityEngine;
using System.Collections;
using System;

namespace TORVARIO
{
    public class Level_AutoWall : MonoBehaviour
    {
        /// <summary>
        /// Set in Start to the main camera, and used for both the on-screen test and the
        /// world-to-screen projection.
        /// </summary>
        Camera Camera_checkView_Current;
        Plane[] planes;
        public bool isAutoStart = true;

        Transform autowall_BL;
        Transform autowall_BR;
        Transform autowall_TL;
        Transform autowall_TR;

        Transform autowall_LT;
        Transform autowall_LB;
        Transform autowall_RT;
        Transform autowall_RB;

        /// <summary>
        /// Step for new tiles is half a tile in the row's outward direction: with a TileSize of 64,
        /// each new tile sits 32 units past the previous one.
        /// </summary>
        Vector3 addv3_B = new Vector3(0, -Options.TileSize / 2);
        Vector3 addv3_T = new Vector3(0, Options.TileSize / 2);
        Vector3 addv3_L = new Vector3(-Options.TileSize / 2, 0);
        Vector3 addv3_R = new Vector3(Options.TileSize / 2, 0);

        Color _currentLevel_maincolor;
        // Use this for initialization
        void Start()
        {
            Camera_checkView_Current = Camera.main;
        }

        /// <summary>
        /// Looks up a direct child by name and returns null when the level has no such container,
        /// which onWall_changeTexture and autoAddWall check for.
        /// </summary>
        Transform getAutowall(GameObject currentLevelOb, string _name)
        {
            return currentLevelOb.transform.FindChild(_name);
        }

        public void onInitComplete(GameObject currentLevelOb, Color currentLevel_maincolor)
        {
            this._currentLevel_maincolor = currentLevel_maincolor;
            autowall_BL = getAutowall(currentLevelOb, "autowall_BL");
            autowall_BR = getAutowall(currentLevelOb, "autowall_BR");
            autowall_TL = getAutowall(currentLevelOb, "autowall_TL");
            autowall_TR = getAutowall(currentLevelOb, "autowall_TR");

            autowall_LT = getAutowall(currentLevelOb, "autowall_LT");
            autowall_LB = getAutowall(currentLevelOb, "autowall_LB");
            autowall_RT = getAutowall(currentLevelOb, "autowall_RT");
            autowall_RB = getAutowall(currentLevelOb, "autowall_RB");
        }


        /// <summary>
        /// Works on the given level object rather than on the cached containers, so it can
        /// retexture any level passed in.
        /// </summary>
        public void onWall_changeTexture(GameObject levelob)
        {
            onWall_changeTexture(getAutowall(levelob, "autowall_BL"));
            onWall_changeTexture(getAutowall(levelob, "autowall_BR"));
            onWall_changeTexture(getAutowall(levelob, "autowall_TL"));
            onWall_changeTexture(getAutowall(levelob, "autowall_TR"));

            onWall_changeTexture(getAutowall(levelob, "autowall_LT"));
            onWall_changeTexture(getAutowall(levelob, "autowall_LB"));
            onWall_changeTexture(getAutowall(levelob, "autowall_RT"));
            onWall_changeTexture(getAutowall(levelob, "autowall_RB"));
        }

        void onWall_changeTexture(Transform tr)
        {
            if (tr == null)
            {
                return;
            }
            // Each tile keeps its renderer two levels down (first child of the first child), and
            // getTexture_wall is called once per tile.
            foreach (Transform t in tr)
            {
                t.GetChild(0).GetChild(0).GetComponent<Renderer>().material.mainTexture = GameCtl.instance.getTexture_wall();
            }

        }

        public Color currentLevel_maincolor
        {
            get
            {
                return _currentLevel_maincolor;
            }
            set
            {
                _currentLevel_maincolor = value;
            }
        }
        public void StopAuto()
        {
            isAutoStart = false;
        }

        public void StartAuto()
        {
            isAutoStart = true;
            StartCoroutine(onCheck());
        }

        /// <summary>
        /// Bottom and top rows grow vertically, left and right rows horizontally; one call may add
        /// several tiles in a frame through recursion.
        /// </summary>
        IEnumerator onCheck()
        {
            while (isAutoStart)
            {
                autoAddWall(Camera_checkView_Current, autowall_BL, addv3_B);
                autoAddWall(Camera_checkView_Current, autowall_BR, addv3_B);
                autoAddWall(Camera_checkView_Current, autowall_TL, addv3_T);
                autoAddWall(Camera_checkView_Current, autowall_TR, addv3_T);

                autoAddWall(Camera_checkView_Current, autowall_LT, addv3_L);
                autoAddWall(Camera_checkView_Current, autowall_LB, addv3_L);
                autoAddWall(Camera_checkView_Current, autowall_RT, addv3_R);
                autoAddWall(Camera_checkView_Current, autowall_RB, addv3_R);

                yield return null;
            }
        }

        void autoAddWall(Camera camera, Transform tr, Vector3 addv3)
        {
            if (tr == null)
            {
                return;
            }

            // An empty container has no tile to copy, so it never grows.
            if (tr.childCount > 0)
            {
                Transform tr1 = tr.GetChild(tr.childCount - 1);
                // Only the last tile's screen x and y are tested; once that tile falls outside the
                // camera's pixel rectangle, the row is long enough.
                if (Camera_checkView_Current.pixelRect.Contains(camera.WorldToScreenPoint(tr1.position)))
                {
                    GameObject ob = Instantiate(tr1.gameObject, tr1.position + addv3, tr1.rotation) as GameObject;
                    // Setting the parent appends the copy as the last child, so the recursive call
                    // tests the new tile and keeps adding until one lands off screen.
                    ob.transform.parent = tr;
                    // The copy is given the level colour stored by onInitComplete or the
                    // currentLevel_maincolor setter, replacing the colour copied from its source.
                    ob.transform.GetChild(0).GetChild(0).GetComponent<Prop_autowall>().maincolor = this._currentLevel_maincolor;
                    autoAddWall(camera, tr, addv3);
                }
            }
        }




        /// <summary>
        /// Each direction picks the two rows on that side and their current last tiles. Both
        /// containers must exist and hold at least one tile, because GetChild is called on them
        /// directly.
        /// </summary>
        public void onManualAddPos(GameObject currentLevelOb, Direction_move direction_move, int endpos_XorY, Color starcolor, Color endcolor, Action callbackComplete)
        {
            Transform autowall_0 = null;
            Transform autowall_1 = null;
            Transform lastChild_0 = null;
            Transform lastChild_1 = null;
            int addcount = 0;

            Vector3 addv3 = Vector3.zero;
            if (direction_move == Direction_move.Top)
            {
                autowall_0 = getAutowall(currentLevelOb, "autowall_TL");
                autowall_1 = getAutowall(currentLevelOb, "autowall_TR");
                lastChild_0 = autowall_0.GetChild(autowall_0.childCount - 1);
                lastChild_1 = autowall_1.GetChild(autowall_1.childCount - 1);
                addv3 = addv3_T;
                // Tile count is the gap to endpos_XorY divided by the step, truncated: a last tile
                // at y 100, an endpos of 260 and a step of 32 give 5.
                addcount = (int)((endpos_XorY - lastChild_0.transform.position.y) / addv3.y);
            }
            else if (direction_move == Direction_move.Bottom)
            {
                autowall_0 = getAutowall(currentLevelOb, "autowall_BL");
                autowall_1 = getAutowall(currentLevelOb, "autowall_BR");
                lastChild_0 = autowall_0.GetChild(autowall_0.childCount - 1);
                lastChild_1 = autowall_1.GetChild(autowall_1.childCount - 1);
                addv3 = addv3_B;
                // Here the step is negative, so the count comes out negative (last y 100, endpos
                // -60, step -32 gives -5); Mathf.Abs below turns it positive.
                addcount = (int)((lastChild_0.transform.position.y - endpos_XorY) / addv3.y);
            }
            else if (direction_move == Direction_move.Left)
            {
                autowall_0 = getAutowall(currentLevelOb, "autowall_LT");
                autowall_1 = getAutowall(currentLevelOb, "autowall_LB");
                lastChild_0 = autowall_0.GetChild(autowall_0.childCount - 1);
                lastChild_1 = autowall_1.GetChild(autowall_1.childCount - 1);
                addv3 = addv3_L;
                addcount = (int)((lastChild_0.transform.position.x - endpos_XorY) / addv3.x);
            }
            else if (direction_move == Direction_move.Right)
            {
                autowall_0 = getAutowall(currentLevelOb, "autowall_RT");
                autowall_1 = getAutowall(currentLevelOb, "autowall_RB");
                lastChild_0 = autowall_0.GetChild(autowall_0.childCount - 1);
                lastChild_1 = autowall_1.GetChild(autowall_1.childCount - 1);
                addv3 = addv3_R;
                addcount = (int)((endpos_XorY - lastChild_0.transform.position.x) / addv3.x);
            }

            // Any other direction leaves addcount at 0, so the coroutine adds nothing and only
            // runs the callback.
            addcount = Mathf.Abs(addcount);
            StartCoroutine(onManualAdd(addcount, starcolor, endcolor, autowall_0, autowall_1, lastChild_0, lastChild_1, addv3, callbackComplete));

        }

        IEnumerator onManualAdd(int addcount, Color starcolor, Color endcolor, Transform autowall_0, Transform autowall_1, Transform lastChild_0, Transform lastChild_1, Vector3 addv3, Action callbackComplete)
        {
            Color subcolor = endcolor - starcolor;
            for (int i = 0; i < addcount; i++)
            {

                // The fraction (i + 1) / addcount makes the last tile exactly endcolor; with
                // addcount 4, the tiles sit 25, 50, 75 and 100 percent of the way from starcolor.
                // The loop only runs when addcount is above 0, so the division never sees zero.
                Color temcolor = subcolor * (i + 1) / addcount + starcolor;

                // The offset is counted from the original last tile, so the first copy (i = 0)
                // sits one step past that tile.
                GameObject obb = Instantiate(lastChild_0.gameObject, lastChild_0.position + addv3 * (i + 1), lastChild_0.rotation) as GameObject;
                obb.name = lastChild_0.name;
                obb.transform.parent = autowall_0;
                obb.transform.GetChild(0).GetChild(0).GetComponent<Prop_autowall>().maincolor = temcolor;

                GameObject ob = Instantiate(lastChild_1.gameObject, lastChild_1.position + addv3 * (i + 1), lastChild_1.rotation) as GameObject;
                ob.name = lastChild_1.name;
                ob.transform.parent = autowall_1;
                ob.transform.GetChild(0).GetChild(0).GetComponent<Prop_autowall>().maincolor = temcolor;
                yield return null;
            }

            if (callbackComplete != null)
            {
                callbackComplete();
            }
        }

    }
}
