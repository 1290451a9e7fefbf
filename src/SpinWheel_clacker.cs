/*
 * Drives the pointer that rides the spin wheel. A spin starts only if none is running. While it
 * runs, a coroutine holds the pointer at its start position, and collisions record the last
 * segment touched. When SpinWheel reports the end, that segment's parent Image flashes for 1.5
 * seconds and then takes back the main colour. The segment's Wheel_out is then passed to the
 * caller's callback.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 控制转轮UI
	/// </summary>
	public class SpinWheel_clacker : MonoBehaviour {

		/// <summary>
		/// 播放音效 表示转动的砖头经过
		/// </summary>
		public AudioSource sound_wheel;
		/// <summary>
		/// 播放音效 砖头结束
		/// </summary>
		public AudioSource sound_complete;

		public SpinWheel spinWheel;
		/// <summary>
		/// 管理转轮砖头边框颜色闪动
		/// </summary>
		AnimationColorCtl animationColorCtl;
		
		Vector3 org;
		bool isspinning;
		System.Action<Wheel_out> callbackSpinWheelComplete;

		Transform lastWheelPoint;
		void Start()
		{
			org=transform.position;
			animationColorCtl=GetComponent<AnimationColorCtl>();
			sound_wheel.mute=true;
		}
		/// <summary>
		///开始转动砖头
		/// </summary>
		/// <param name="callbackSpinWheelComplete">Callback spin wheel complete.</param>
		public void onSpinStart(System.Action<Wheel_out> callbackSpinWheelComplete)
		{
			if(isspinning)
				return ;
			// Blocks a second spin until onSpinEnd clears the flag.
			isspinning=true;
			sound_wheel.mute=false;
			StartCoroutine(onSpinStart());
			// Stored before spinWheel.onStart, so the callback is in place whenever the wheel's
			// completion runs.
			this.callbackSpinWheelComplete=callbackSpinWheelComplete;
			spinWheel.onStart(callbackSpinComplete);
		}
		/// <summary>
		/// 转轮结束触发方法
		/// </summary>
		void callbackSpinComplete()
		{
			StartCoroutine(onSpinEnd());
			sound_complete.Play();
			sound_wheel.mute=true;
		}
		/// <summary>
		/// 转动砖头过程
		/// </summary>
		/// <returns>The spin start.</returns>
		IEnumerator onSpinStart()
		{
			//重置砖头
			while(isspinning)
			{
				// Rotation is reset only while the wheel is stopped, so the pointer can tilt from
				// contact during the spin. Position is reset every frame.
				if(!spinWheel.spinning)
				{
					transform.rotation = Quaternion.identity;
				}
				transform.position=org;
				yield return null;
			}
		}
		/// <summary>
		/// 砖头停下过程,直到边框颜色闪动结束
		/// </summary>
		/// <returns>The spin end.</returns>
		IEnumerator onSpinEnd()
		{
			// Relies on a collision having set lastWheelPoint during the spin; the colour is
			// applied to that segment's parent Image.
			Image sprite=lastWheelPoint.parent.GetComponent<Image>();
			float t=1.5f;
			animationColorCtl.onStart();
			while(t>0)
			{
				sprite.color=animationColorCtl.currentColor;
				t-=Time.deltaTime;
				yield return null;
			}
			sprite.color=GameCtl.instance.maincolor_org;
			animationColorCtl.onStop();
			// Cleared before the callback, which ends the onSpinStart loop and lets the callback
			// start another spin.
			isspinning=false;
			//执行完毕回调信息
			Wheel_out wheel_out=lastWheelPoint.GetComponent<Wheel_out>();
			callbackSpinWheelComplete(wheel_out);
		}


		void OnTriggerEnter2D(Collider2D other)
		{
			if(!sound_wheel.isPlaying)
				sound_wheel.Play();
		}

		void OnCollisionEnter2D(Collision2D coll) {
			// Repeat contacts with the same segment are ignored, so only a change of segment is
			// recorded.
			if(lastWheelPoint==coll.collider.transform)
				return;
			lastWheelPoint=coll.collider.transform;
		}

		void OnCollisionExit2D(Collision2D coll) {

		}

	}
}
