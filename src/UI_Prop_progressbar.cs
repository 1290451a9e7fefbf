using UnityEngine;
using UnityEngine.UI;

namespace TORVARIO
{
	/// <summary>
	/// The timer bar of a power-up in use: it counts down the prop's time, shows the time left, and
	/// calls back when the time is up.
	/// </summary>
	public class UI_Prop_progressbar : MonoBehaviour
	{
		/// <summary>
		/// Filled by the share of time left.
		/// </summary>
		public Image image;

		public bool isBegin;
		public bool isPasue;
		/// <summary>
		/// Seconds left.
		/// </summary>
		public float subtime;
		/// <summary>
		/// Seconds in all.
		/// </summary>
		public int PropUseVallue;

		bool isRun;
		System.Action callbackComplete;

		/// <summary>
		/// Runs for the prop's use value (its level's value with the character bonus) plus addtime.
		/// </summary>
		public void onBeign(string iditem, int addtime, System.Action callbackComplete, bool isUse, bool isShow)
		{
			onBeign(GameCtl.instance.getPropUseValue(iditem), iditem, addtime, callbackComplete, isUse, isShow);
		}

		/// <summary>
		/// Runs for value plus addtime seconds. isUse marks the prop as in use (isBegin) while it
		/// runs; isShow shows the bar.
		/// </summary>
		public void onBeign(int value, string iditem, int addtime, System.Action callbackComplete, bool isUse, bool isShow)
		{
			PropUseVallue = value + addtime;
			subtime = PropUseVallue;
			this.callbackComplete = callbackComplete;
			isBegin = isUse;
			isRun = true;
			gameObject.SetActive(isShow);
			onShow();
		}

		void Update()
		{
			if (!isRun || isPasue)
				return;
			subtime -= Time.deltaTime;
			if (subtime <= 0)
			{
				onEnd();
				return;
			}
			onShow();
		}

		void onShow()
		{
			if (image)
				image.fillAmount = PropUseVallue > 0 ? subtime / PropUseVallue : 0;
		}

		/// <summary>
		/// Ends now and calls back.
		/// </summary>
		public void onEnd()
		{
			System.Action callback = callbackComplete;
			reset();
			if (callback != null)
				callback();
		}

		/// <summary>
		/// Stops without calling back.
		/// </summary>
		public void reset()
		{
			isRun = false;
			isBegin = false;
			subtime = 0;
			callbackComplete = null;
			gameObject.SetActive(false);
		}
	}
}
