/*
 * Spin wheel button. It starts hidden and waits for NTP to finish, acting at once if NTP is
 * already done. It then initialises the spin wheel data. If the "23" toggle is on, it waits for
 * TutorialComplete before showing; otherwise it shows straight away.
 */
using UnityEngine;
namespace TORVARIO
{
	/// <summary>
	/// 重新判断是否显示转轮按钮
	/// 如果在开启教学判断（只有移动端可以开启）的数据下，只有执行完教学步骤才会显示
	/// </summary>
	public class UIOtherTip_SpinWheel : MonoBehaviour {
		void Awake () {
			// Hidden first, so it cannot appear before the checks below have run.
			gameObject.SetActive(false);
			if(NTPDateTime.instance.isInitComplete)
			{
				onNtpComplete();
			}else
			{
				EventManager.StartListening(LevelEvent.NTPCOMPLETE,onNtpComplete);
			}
			
		}
		
		void OnDestroy()
		{
			EventManager.StopListening(LevelEvent.NTPCOMPLETE,onNtpComplete);
			EventManager.StopListening(LevelEvent.TutorialComplete,onTutorialComplete);
		}
		
		void onNtpComplete()
		{
			GameCtl.instance.dataCtl.initSpinWheel();
			if (ItemDataCtl.instance.getIsToggle("23"))
			{
				EventManager.StartListening(LevelEvent.TutorialComplete,onTutorialComplete);
				
				gameObject.SetActive(false);
			}else{
				onTutorialComplete();
			}

		}
		
		void OnEnable()
		{
			//NTP 完成时此方法在此物体active=false时调用
			GameCtl.instance.dataCtl.initSpinWheel();
		}
		
		
		void onTutorialComplete()
		{
			// Unsubscribes itself, so one tutorial completion shows the button only once.
			EventManager.StopListening(LevelEvent.TutorialComplete,onTutorialComplete);
			gameObject.SetActive(true);
			
		}

	}
}
