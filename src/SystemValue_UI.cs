/*
 * Shows an item's current_num_user in a Text. The value is refreshed whenever that item's event
 * fires, and the listener is added in Start and removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 主页显示角色剩余复活次数 宠物剩余解锁次数 杂物UI挂接物体
	/// </summary>
	public class SystemValue_UI : MonoBehaviour {
		
		/// <summary>
		/// 显示剩余次数
		/// </summary>
		public Text text;
		/// <summary>
		/// 物品ID
		/// </summary>
		public string iditem;
		
		protected ItemData itemdata;
		
		void Start () {
			// Loaded before the first onEvent, because both this class and its subclasses read
			// itemdata there.
			itemdata=ItemDataCtl.instance.getItemDataFormIditem(iditem);
			onEvent();
			EventManager.StartListening(EventManager.getItemdataEventStr(iditem),onEvent);
		}
		
		void OnDestroy()
		{
			EventManager.StopListening(EventManager.getItemdataEventStr(iditem),onEvent);
		}
		
		protected virtual void onEvent()
		{
			text.text=itemdata.current_num_user.ToString();
		}


	}
}
