/*
 * Singleton MonoBehaviour that owns one ItemData per item id, built from Service's item
 * definitions and user data, and offers count checks and bulk changes over them. Changes are
 * arrays of idequip/num objects in which a positive num adds; onNeedItems first checks that every
 * positive requirement is held, then applies the negated amounts. Each ItemData reports its
 * changes back to updateDataItemdataChange, which fires a UI event for items marked isUIShow.
 * Nothing here saves; callers use Service's save methods.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Collections.Generic;
using System;

namespace TORVARIO
{
		public class ItemDataCtl : MonoBehaviour
		{

				/// <summary>
				/// Cache keyed by item id; createItemData fills it, so each id gets a single
				/// ItemData for the session.
				/// </summary>
				public Dictionary<string,ItemData> propDatasOb = new Dictionary<string,ItemData> ();
		
				JObject userData_item;
				JObject item;
				Service service;

			
				static ItemDataCtl _instance;
						

				public static bool isActive {
						get {
								return (_instance != null);
						}
				}
		
				public static ItemDataCtl instance {
						get {
								// First access finds a scene instance or creates a persistent one,
								// then runs init once; init touches Service.instance, so Service's
								// data must be loadable by then.
								if (_instance == null) {
										_instance = FindObjectOfType (typeof(ItemDataCtl)) as ItemDataCtl;
										if (_instance == null) {
												var go = new GameObject ("_ItemDataCtl");
												DontDestroyOnLoad (go);
												_instance = go.AddComponent<ItemDataCtl> ();
										}
										_instance.init ();
								}
								return _instance;
						}
				}
		
				void init ()
				{
						service = Service.instance;
						userData_item = service.useritemdata;
						item = service.item;

				
						initUserData ();
				}

				public void initUserData ()
				{
						// Wraps every saved entry up front, which isNeedEquips relies on when it
						// checks propDatasOb directly.
						foreach (KeyValuePair<string, JToken> pair in userData_item) {
								createItemData (pair.Key, (JObject)pair.Value);
						}
				}

				public ItemData getItemDataFormIditem (string iditem)
				{
			
						return createItemData (iditem, service.getuseritemdataFromIditem (iditem));
				}
		
				ItemData createItemData (string iditem, JObject UserData_item)
				{
						ItemData itemdata;
			
				
						// On a cache hit the passed user entry is ignored and the cached ItemData
						// is returned.
						if (!propDatasOb.TryGetValue (iditem, out itemdata)) {
				
								itemdata = new ItemData ((JObject)item [iditem], UserData_item, updateDataItemdataChange);
								propDatasOb [iditem] = itemdata;
						} 
			
						return itemdata;
				}

				JToken tem_isUIShow;

				void updateDataItemdataChange (ItemData itemdata)
				{
			
			
				
						// Only the presence of the isUIShow key counts, not its value.
						if (itemdata.item.TryGetValue ("isUIShow", out tem_isUIShow)) {
								EventManager.TriggerEvent (EventManager.getItemdataEventStr (itemdata.item ["iditem"].ToString ()));
						}
				}

		
				//汇总，领取
				public void getItemdatasFormItemDataUpdataStructures (JObject[] arr)
				{
						// A change that would go below zero is refused by ItemData and skipped
						// silently, while the rest of the array still applies.
						for (int i = 0; i < arr.Length; i++) {
				
								JObject item = service.item [arr [i] ["idequip"].ToString ()] as JObject;
								addUserItemDataNum (item, (int)arr [i] ["num"]);
				
						}
			
				}
		
		 
		
				void addUserItemDataNum (JObject _item, int addnum)
				{
						ItemData itemdata;
						if (!propDatasOb.TryGetValue (_item ["iditem"].ToString (), out itemdata)) {
								itemdata = getItemDataFormIditem (_item ["iditem"].ToString ()); 
						}
			
						itemdata.changeCurrent_num_user (addnum);
				}
		
				public void addUserItemDataNum (string _iditem, int addnum)
				{
						JObject item = (JObject)service.item [_iditem];
						addUserItemDataNum (item, addnum);
				}

		




				//检查需求值并检查商品是否可买
				public bool isNeedEquips (JObject[] mainIdequips)
				{
						for (int i = 0; i < mainIdequips.Length; i++) {
				
								string idequip = mainIdequips [i] ["idequip"].ToString ();
					
								int num = (int)mainIdequips [i] ["num"];
								// Entries with num of zero or less are not checked, and ids never
								// wrapped in propDatasOb fail; each entry is compared with the
								// full count on its own, so duplicate ids are not summed.
								if (num > 0) {
					
										if (!propDatasOb.ContainsKey (idequip)) {
												return false;
										} 
						
										if (propDatasOb [idequip].current_num_user < num) {
												return false;
										}
								}
				
						}
						return true;
				}

		
				public bool onNeedItems (JObject[] mainIdequips)
				{
						if (isNeedEquips (mainIdequips)) {
								// Deduction happens only after every check passes, so a failed
								// purchase changes nothing.
								JObject[] needEquips = datatoNeedEquips (mainIdequips);
								getItemdatasFormItemDataUpdataStructures (needEquips);
								return true;

						}
						return false;
				}
				internal bool onNeedItems (JToken jToken)
				{
						var idequips = from x in jToken.Cast<JToken> () select (JObject)x;
						JObject[] arrconst = idequips.ToArray ();
						return onNeedItems (arrconst);
						
				}
		
				public bool onNeedItems (string iditem, int num)
				{
						// Example: onNeedItems("101", 300) checks for at least 300 and then
						// applies -300; a num of 0 passes and changes nothing.
						JObject tem = new JObject ();
						tem ["idequip"] = iditem;
						tem ["num"] = num;
			
						JObject[] arrconst = new JObject[]{tem};
			
			
			
						return onNeedItems (arrconst);
						
				}

		
				//取消需求
				JObject[] datatoNeedEquips (JObject[] mainIdequips)
				{
						JObject[] _needEquips = new JObject[mainIdequips.Length];
						for (int i = 0; i < mainIdequips.Length; i++) {
								JObject tem = new JObject ();
								tem ["idequip"] = mainIdequips [i] ["idequip"];
								// Ids are reused and only the sign of num flips.
								tem ["num"] = -(int)mainIdequips [i] ["num"];
								_needEquips [i] = tem;
						}
				
						return _needEquips;
				}


				public void onToggle (string iditem)
				{
						ItemData itemdata = getItemDataFormIditem (iditem);
						// Any nonzero count toggles to 0, and 0 toggles to 1.
						if (itemdata.current_num_user == 0) {
								itemdata.changeCurrent_num_user (1);
						} else {
								itemdata.zero_CCurrent_num_user ();
						}
				}

				public void onToggle (string iditem, bool istoggle)
				{
						ItemData itemdata = getItemDataFormIditem (iditem);
						itemdata.zero_CCurrent_num_user ();
						// Zeroing first makes the result exactly 0 or 1 whatever the prior count
						// was, given a num_usermax of at least 1.
						itemdata.changeCurrent_num_user (Convert.ToInt32 (istoggle));
				}

				public bool getIsToggle (string iditem)
				{
						ItemData itemdata = getItemDataFormIditem (iditem);
						if (itemdata.current_num_user == 0) {
								
								return false;
						} else {
								return true;
						}

				}
		}
}
