/*
 * Drives a rising hazard image that climbs after the player and kills on contact. Level events
 * place it: a new level or child level sets it a fixed distance below, a pass parks it far away,
 * and a change of the action state pulls it up to just below the camera if it is off screen.
 * Update raises it at a steady speed, or faster when the player gets far ahead, and recolours the
 * image.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.UI;
using System;

namespace TORVARIO
{
    public class OverLand : MonoBehaviour, IPlayerTrigger
    {
        public Image image;
        public float speed_firstlevel;
        RectTransform rt;
        Color currentLevel_maincolor;
        Collider2D _collider;

        float _currentSpeed;
        bool isMove;

        public enColorchannels colorChannel;
        public enWaveFunctions waveFunction;
        public float offset = 0;
        public float phase = 0;
        public float speed = 30;
        public float maxSpeed = 512;
        /// <summary>
        /// Thresholds on how far the player is above the hazard: beyond 1220 it chases at maxSpeed,
        /// and beyond 1920 at three times that.
        /// </summary>
        float MaxDistancePlayer_maxspeed = 1220;
        float MaxDistancePlayer = 1920;

        public float amplitude = 1.0f;
        public float frequency = 0.5f;
        public bool affectsIntensity = true;



        void Start()
        {
            _collider = GetComponent<Collider2D>();
            rt = GetComponent<RectTransform>();
            EventManager.StartListening(LevelEvent.LEVEL_BEGIN, onLevelBegin);
            EventManager.StartListening(LevelEvent.LEVEL_PASS, onLevelPass);
            EventManager.StartListening(LevelEvent.LEVEL_PASS_gochild, onLevelPass);
            EventManager.StartListening(LevelEvent.CanActionCHANGE, onColorChange);
            EventManager.StartListening(LevelEvent.LEVEL_END_CHILD, onLEVEL_END_CHILD);

        }
        void OnDestroy()
        {
            EventManager.StopListening(LevelEvent.LEVEL_BEGIN, onLevelBegin);
            EventManager.StopListening(LevelEvent.LEVEL_PASS, onLevelPass);
            EventManager.StopListening(LevelEvent.LEVEL_PASS_gochild, onLevelPass);
            EventManager.StopListening(LevelEvent.CanActionCHANGE, onColorChange);
            EventManager.StopListening(LevelEvent.LEVEL_END_CHILD, onLEVEL_END_CHILD);



        }

        void onLEVEL_END_CHILD()
        {
            onStart(true);
        }

        void onLevelBegin()
        {
            onStart();
        }

        /// <summary>
        /// The first level uses speed_firstlevel; every later level uses speed.
        /// </summary>
        void onStart(bool isChild = false)
        {
            if (Service.instance.levelData.isFirstLevel())
            {
                _currentSpeed = this.speed_firstlevel;
            }
            else
            {
                _currentSpeed = this.speed;
            }

            GameObject parentOb = GameCtl.instance.currentLevelOb;
            if (isChild)
            {
                Vector3 pos = GameCtl.instance.getPlayerEndPos_child().transform.position;
                // For a child level, the hazard starts 13 tiles below the player's end point in
                // that child, which is 832 units with a TileSize of 64.
                rt.anchoredPosition = new Vector3(parentOb.transform.position.x, pos.y - 13 * Options.TileSize);
                isMove = true;
            }
            else
            {
                var tilemap = parentOb.GetComponent<Tiled2Unity.TiledMap>();
                if (GameCtl.instance.isBeginPlay)
                {
                    // Subtracting a negative x shifts the hazard 768 units right of the level
                    // origin, and y lands MapHeightInPixels plus 12 tiles below it. With the level
                    // at 0,0, a map 2000 high and a TileSize of 64, that is (768, -2768).
                    rt.anchoredPosition = parentOb.transform.position - new Vector3(-768, tilemap.MapHeightInPixels + 12 * Options.TileSize);
                    isMove = true;
                }
                else
                {
                    // Before play begins, y sits 52 units above the origin minus the map height,
                    // the image is hidden with alpha 0, and isMove stays false until onBeginGame
                    // fades it in.
                    rt.anchoredPosition = parentOb.transform.position - new Vector3(-768, tilemap.MapHeightInPixels - 52);
                    Image im = transform.GetChild(0).GetComponent<Image>();
                    var v = im.color;
                    im.color = new Color(v.r, v.g, v.b, 0);
                }

            }

            Debug.Log(rt.anchoredPosition);

            currentLevel_maincolor = GameCtl.instance.getCurrentLevel_maincolor();

        }


        public void onBeginGame()
        {
            StartCoroutine(onBegin());
        }

        /// <summary>
        /// Raises alpha by 0.05 per frame, so a fade from 0 takes 20 frames before Update may move
        /// the hazard; r, g and b are read once, before the loop.
        /// </summary>
        IEnumerator onBegin()
        {
            Image image = transform.GetChild(0).GetComponent<Image>();
            var v = image.color;
            while (image.color.a < 1)
            {
                image.color = new Color(v.r, v.g, v.b, image.color.a + 0.05f);
                yield return null;

            }
            isMove = true;
        }
        void onColorChange()
        {
            if (GameCtl.instance.isCanAction)
            {
                // Only acts when actions are allowed and the collider lies outside the main
                // camera's frustum; the hazard keeps its x and moves to one screen height below
                // the camera's y.
                if (!GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Camera.main), _collider.bounds))
                {
                    rt.anchoredPosition = new Vector3(rt.anchoredPosition.x, Camera.main.transform.position.y - GameCtl.instance.cameraCtl.ScreenSize.y);
                }
            }
        }

        void onLevelPass()
        {
            reset();
        }

        public void reset()
        {
            isMove = false;
            // Parks the hazard at y -10000 and stops it until onStart or onBegin sets isMove
            // again.
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, -10000);
        }


        void OnTriggerEnter2D(Collider2D other)
        {
            onPlayerTrigger();
        }

        public void onPlayerTrigger()
        {
            GameCtl.instance.playerCtl.onKill(PlayerRelifeType.backPrevPos);
        }

        /// <summary>
        /// A hazard that is off screen is left where it is; a visible one is moved back down by
        /// resetPos.
        /// </summary>
        public void onPlayerRelife()
        {
            if (!GeometryUtility.TestPlanesAABB(GeometryUtility.CalculateFrustumPlanes(Camera.main), _collider.bounds))
            {
                return;
            }
            StartCoroutine(resetPos());
        }

        IEnumerator resetPos()
        {
            isMove = false;
            bool ismoving = true;
            // The target is 12 tiles straight down. MoveTowards moves at most 200 units per frame,
            // so with a TileSize of 64 the 768-unit drop takes four frames (200, 200, 200, 168).
            Vector2 endpos = new Vector2(rt.anchoredPosition.x, rt.anchoredPosition.y - 12 * Options.TileSize);

            while (ismoving)
            {
                rt.anchoredPosition = Vector2.MoveTowards(rt.anchoredPosition, endpos, 200);

                if ((rt.anchoredPosition - endpos).magnitude < 0.5f)
                {
                    ismoving = false;
                }

                yield return null;
            }

            isMove = true;
        }

        // Update is called once per frame
        void Update()
        {


            if (isMove)
            {
                if (GameCtl.instance.isCanAction)
                {
                    if (GameCtl.instance.isBeginPlay)
                    {
                        var h = GameCtl.instance.player.transform.position.y - rt.anchoredPosition.y;

                        if (h > MaxDistancePlayer)
                        {
                            // Chasing moves toward the player's full position, so x changes too;
                            // at a maxSpeed of 512 and 60 frames per second, this branch covers
                            // about 25.6 units a frame.
                            rt.anchoredPosition = Vector2.MoveTowards(rt.anchoredPosition, GameCtl.instance.player.transform.position, Time.deltaTime * maxSpeed * 3);
                        }
                        else
                        {
                            if (h > MaxDistancePlayer_maxspeed)
                            {
                                rt.anchoredPosition = Vector2.MoveTowards(rt.anchoredPosition, GameCtl.instance.player.transform.position, Time.deltaTime * maxSpeed);
                            }
                            else
                            {
                                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, Time.deltaTime * _currentSpeed + rt.anchoredPosition.y);
                            }
                        }
                    }

                    // While actions are allowed, the image takes the enemy animation colour;
                    // otherwise a freeze shows the fixed original enemy colour.
                    image.color = GameCtl.instance.animationColor_enemy;
                }
                else
                {
                    if (GameCtl.instance.getIsFreeze())
                    {
                        image.color = GameCtl.instance.maincolor_enemy_org;
                    }
                    else
                    {
                        image.color = GameCtl.instance.animationColor_enemy;
                    }

                }

            }
        }
        /// <summary>
        /// Builds a periodic value from Time.time. x is the fractional part of (time + phase) times
        /// frequency, and the result is y times amplitude plus offset. For a time of 3.3, a phase
        /// of 0 and a frequency of 0.5, x is 0.65, which gives about -0.81 for sin and 0.4 for
        /// triangle.
        /// </summary>
        float EvalWave()
        {
            float x = (Time.time + this.phase) * this.frequency;
            x = x - Mathf.Floor(x);

            float y;
            // Triangle rises from -1 at x 0 to 1 at x 0.5 and falls back. Sawtooth and
            // inverted_saw stay in 0..1, noise is uniform in -1..1, and any other value gives 1.
            if (this.waveFunction == enWaveFunctions.sin)
            {
                y = 1 * Mathf.Sin(x * 2 * Mathf.PI);
            }
            else if (this.waveFunction == enWaveFunctions.triangle)
            {
                if (x < 0.5f)
                {
                    y = 4.0f * x - 1.0f;
                }
                else
                {
                    y = -4.0f * x + 3.0f;
                }
            }
            else if (this.waveFunction == enWaveFunctions.square)
            {
                if (x < 0.5f)
                {
                    y = 1.0f;
                }
                else
                {
                    y = -1.0f;
                }
            }
            else if (this.waveFunction == enWaveFunctions.sawtooth)
            {
                y = 1 * x;
            }
            else if (this.waveFunction == enWaveFunctions.inverted_saw)
            {
                y = 1 - x;
            }
            else if (this.waveFunction == enWaveFunctions.noise)
            {
                y = 1 - UnityEngine.Random.value * 2;
            }
            else
            {
                y = 1;
            }
            return (y * this.amplitude) + this.offset;
        }
    }

}
