using UnityEngine;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 剩余次数为0时隐藏自己
	/// </summary>
	public class SystemValue_UI_LessHide:SystemValue_UI
	{
		public int lessValue;
		
		public GameObject hideOb;
		
		protected override void onEvent()
		{
			base.onEvent();
			// The object shows only when the count is strictly greater than lessValue. For
			// example, with lessValue 0, a count of 0 hides it and 1 shows it.
			if(lessValue<itemdata.current_num_user)
			{
				hideOb.SetActive(true) ;
			}else
			{
				hideOb.SetActive(false) ;
			}
		}
	}
	
	

}
