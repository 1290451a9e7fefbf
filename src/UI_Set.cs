/*
 * Base toggle button bound to an item id. When the toggle is on, the stop image is hidden and
 * onTrigger(false) is called; when off, the image shows and onTrigger(true) is called. This runs
 * on Start and on every event for the item, and subclasses override onTrigger to apply the
 * setting.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TORVARIO
{
	public class UI_Set : MonoBehaviour {
		
		public Image stop;
		public string iditem;
		public void Start () {
			
			onEvent();
			EventManager.StartListening(EventManager.getItemdataEventStr(iditem),onEvent);
		}
		
		void OnDestroy()
		{
			EventManager.StopListening(EventManager.getItemdataEventStr(iditem),onEvent);
		}
		
		private void onEvent()
		{
			if(ItemDataCtl.instance.getIsToggle (iditem))
			{
				stop.enabled=false;
				onTrigger(false);
			}
			else
			{
				stop.enabled=true;
				onTrigger(true);
				
			}
		}
		/// <summary>
		/// 开关按钮
		/// </summary>
		public void onClick_Toggle()
		{
			// This only flips and saves the toggle; the display is refreshed through the item's
			// event, not by calling onEvent here.
			ItemDataCtl.instance.onToggle(iditem);
			Service.instance.saveuseritemdata();
		}
		/// <summary>
		/// 按钮显示不同状态逻辑
		/// </summary>
		/// <param name="isTrigger">If set to <c>true</c> is trigger.</param>
		protected virtual void onTrigger(bool isTrigger)
		{
			
		}
	}
}
