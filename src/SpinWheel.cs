using UnityEngine;

namespace TORVARIO
{
	/// <summary>
	/// 转轮: turns with a random start speed that slows to a stop. The slices are children with
	/// colliders, so the clacker sees them pass.
	/// </summary>
	public class SpinWheel : MonoBehaviour
	{
		/// <summary>
		/// Start speed range, degrees per second.
		/// </summary>
		public float speedMin = 540f;
		public float speedMax = 1080f;
		/// <summary>
		/// Slowing, degrees per second each second.
		/// </summary>
		public float deceleration = 240f;

		public bool spinning;

		float speed;
		System.Action callbackComplete;

		public void onStart(System.Action callbackComplete)
		{
			this.callbackComplete = callbackComplete;
			speed = Random.Range(speedMin, speedMax);
			spinning = true;
		}

		void Update()
		{
			if (!spinning)
				return;
			transform.rotation = transform.rotation * Quaternion.Euler(0, 0, -speed * Time.deltaTime);
			speed -= deceleration * Time.deltaTime;
			if (speed <= 0)
			{
				spinning = false;
				callbackComplete();
			}
		}
	}
}
