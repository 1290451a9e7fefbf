/*
 * Wraps one item's saved JSON entry, keeping its count encoded under "num" and its limits from the
 * item definition. Every change to the saved count goes through changeCurrent_num_user, which
 * refuses results below zero, caps at num_usermax and then runs the callback ItemDataCtl supplied.
 * A second PVE count, held only in memory, mirrors changes during a run and is capped at
 * num_PVEmax.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

namespace TORVARIO
{
		public class ItemData
		{
				/// <summary>
				/// The user entry passed in; ItemDataCtl passes the object held in
				/// Service.useritemdata, so writes here are what saving stores.
				/// </summary>
				protected JObject UserData_item;
				public JObject item;
		
				public int num_usermax;
				public int num_PVEmax;

				CallbackUpdateDataItemdataChange callbackUpdateDataItemdataChange;

				public ItemData (JObject item, JObject UserData_item, CallbackUpdateDataItemdataChange callbackUpdateDataItemdataChange)
				{
						this.UserData_item = UserData_item;
						this.item = item;
			
						this.callbackUpdateDataItemdataChange = callbackUpdateDataItemdataChange;
			
				
						num_usermax = int.Parse (item ["num_usermax"].ToString ());
						num_PVEmax = int.Parse (item ["num_PVEmax"].ToString ());
						
				
				}
		
				public int current_num_user {
						get { 
								return Encrypt.onDecrypt (UserData_item ["num"].ToString ());
						}
						set {
								// The setter applies the difference, so the new value is capped
								// and triggers the callback, while a negative value is refused and
								// leaves the count as it was.
								changeCurrent_num_user (-current_num_user + value);
						}
				}
		
				protected void setCurrent_num_user (int value)
				{
						UserData_item ["num"] = Encrypt.onEncrypt (value);
				}
		
		
				public delegate void CallbackUpdateDataItemdataChange (ItemData itemdata);
		
				public bool changeCurrent_num_user (int value)
				{
						// Example: count 8 and max 10 with value +5 gives 10, while value -9
						// returns false and leaves 8; a value of 0 still fires the callback.
						int currentValue = value + current_num_user;

						if (currentValue < 0) {
								return false;
						}
				

						if (currentValue > num_usermax) {
								setCurrent_num_user (num_usermax);
						} else {
								setCurrent_num_user (currentValue);
						}
						callbackUpdateDataItemdataChange (this);
						return true;
				}

				public void zero_CCurrent_num_user ()
				{
						changeCurrent_num_user (-current_num_user);
				}



				int _current_num_PVE;

				public int current_num_PVE {
						get { 
								return _current_num_PVE;
						}
				}

				public void resetCurrent_num_PVE ()
				{
						// Starts the in-run count at the saved count capped at num_PVEmax; the
						// in-run count stays 0 until this runs.
						_current_num_PVE = Mathf.Min (current_num_user, num_PVEmax);
				}
		
				public bool changeCurrent_num_PVE (int value)
				{
						int currentValue = value + _current_num_PVE;
						// Neither count changes when the saved count cannot cover the change.
						if (currentValue < 0 || value + current_num_user < 0) {
								
								return false;
						}

						// Only the in-run count is capped at num_PVEmax; the saved count takes the
						// full change capped at num_usermax, so the two can differ.
						if (currentValue > num_PVEmax) {
					
				
								_current_num_PVE = num_PVEmax;
						} else {
				
								_current_num_PVE = currentValue;
						}
			
						return changeCurrent_num_user (value);
						
				}
		}
}
