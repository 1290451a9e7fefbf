/*
 * Applies the game's economy and progression rules on top of the per-item counters that
 * ItemDataCtl hands out. The constructor fetches one cached ItemData per tracked id, and the
 * methods read and change those counters for player level, score points, coins, revives, shop
 * purchases, equipment upgrades and the free spin wheel. Counter writes go through ItemData, which
 * floors at zero, caps at each item's maximum and fires ItemDataCtl's change callback; equipment
 * levels live separately in Service.equipuserdata. PVE_Begin sets the per-run coin and score
 * increments that Add_Coin() and Add_ScorePoint_tem later apply, and some methods save through
 * Service at once while others leave saving to the caller.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace TORVARIO
{
		public class DataCtl
		{
	
				/// <summary>
				/// Handles to shared ItemData counters, filled once in the constructor; each wraps
				/// the entry ItemDataCtl took from Service.useritemdata, so changes through them
				/// land in the data that saving writes.
				/// </summary>
				ItemData itemdata_ScorePoint_level;
				ItemData itemdata_ScorePoint_tem;
				ItemData itemdata_ScorePoint_add;
				ItemData itemdata_scoreValue_best;
				ItemData itemdata_double_coins;

				ItemData itemdata_Coin;
				ItemData itemdata_Coin_add;

				ItemData itemdata_PlayerLevel;
				ItemData itemdata_ads;
				ItemData itemdata_wheel_number;
				ItemData itemdata_wheel_SpanlastTIme;
				ItemData itemdata_currentCharacter;
				ItemData itemdata_Character_unlock_number;
				ItemData itemdata_MessageNew_number;


				int PlayerLevel;
				/// <summary>
				/// Revive costs keyed by revive tier (1 to 3) and upgrade costs keyed by current
				/// equipment level (1 to 10); getRelifeValue and getIditemLevel_coin read them.
				/// </summary>
				Dictionary<int,int> dict_relife;
				Dictionary<int,int> dict_upgrade;

				ItemDataCtl itemDataCtl;
				

				/// <summary>
				/// Relies on ItemDataCtl.instance, which initialises Service in turn, so the item
				/// table and user data must already be loaded; each lookup creates the user entry
				/// from its template if it is missing.
				/// </summary>
				public DataCtl ()
				{
						itemDataCtl = ItemDataCtl.instance;

						itemdata_PlayerLevel = itemDataCtl.getItemDataFormIditem ("11");
						itemdata_ads = itemDataCtl.getItemDataFormIditem ("26");
						itemdata_wheel_number = itemDataCtl.getItemDataFormIditem ("25");
						itemdata_wheel_SpanlastTIme = itemDataCtl.getItemDataFormIditem ("27");
						itemdata_currentCharacter = itemDataCtl.getItemDataFormIditem ("28");
						itemdata_Character_unlock_number = itemDataCtl.getItemDataFormIditem ("29");
						itemdata_MessageNew_number = itemDataCtl.getItemDataFormIditem ("30");


						itemdata_Coin = itemDataCtl.getItemDataFormIditem ("101");
						itemdata_Coin_add = itemDataCtl.getItemDataFormIditem ("102");
		
						itemdata_ScorePoint_level = itemDataCtl.getItemDataFormIditem ("111");
						itemdata_ScorePoint_tem = itemDataCtl.getItemDataFormIditem ("112");
						itemdata_ScorePoint_add = itemDataCtl.getItemDataFormIditem ("113");
						itemdata_scoreValue_best = itemDataCtl.getItemDataFormIditem ("114");

						itemdata_double_coins = itemDataCtl.getItemDataFormIditem ("205");

						dict_relife = new Dictionary<int, int> ();
						dict_relife [1] = 300;
						dict_relife [2] = 1000;
						dict_relife [3] = 2000;


						dict_upgrade = new Dictionary<int, int> ();
						dict_upgrade [1] = 200;
						dict_upgrade [2] = 400;
						dict_upgrade [3] = 800;
						dict_upgrade [4] = 1300;
						dict_upgrade [5] = 2000;
						dict_upgrade [6] = 3000;
						dict_upgrade [7] = 5000;
						dict_upgrade [8] = 10000;
						dict_upgrade [9] = 18000;
						// Level 10 costs nothing here, but onUpgrade stops at level 10 before it
						// reads this entry.
						dict_upgrade [10] = 0;
				}
				

				
				public int getPlayerLevelUpdateValue ()
				{
						// Score points needed to leave the current player level are the level
						// squared times 3000, e.g. level 2 needs 12000 and level 3 needs 27000.
						return itemdata_PlayerLevel.current_num_user * itemdata_PlayerLevel.current_num_user*3 * 1000;
				}
				public int getPlayerLevelUpdateValue_sub ()
				{
						// Points still missing; this is negative once the threshold is passed but
						// before checkPlayerLevelUpdate runs.
						return getPlayerLevelUpdateValue () - itemdata_ScorePoint_level.current_num_user;
				}


				public bool checkPlayerLevelUpdate ()
				{
						// On reaching the threshold the level rises by one, the equipment level of
						// id 113 rises, and the level points reset to zero, so any surplus is
						// dropped and at most one level is gained per call.
						int ScorePoint_level_new = getPlayerLevelUpdateValue ();
						if (itemdata_ScorePoint_level.current_num_user >= ScorePoint_level_new) {
								itemdata_PlayerLevel.changeCurrent_num_user (1);
								onUpgrade_equipuserdata ("113");
								itemdata_ScorePoint_level.zero_CCurrent_num_user ();

								return true;
						}

						return false;
				}


				public bool onUpdate_scoreValue_best (int currentScoreValue)
				{
					// Stores the new best by zeroing and then adding, so it is still capped at the
					// item's num_usermax and the change callback fires twice; an equal score
					// returns false.
					if (itemdata_scoreValue_best.current_num_user < currentScoreValue) {
						itemdata_scoreValue_best.zero_CCurrent_num_user ();
						itemdata_scoreValue_best.changeCurrent_num_user(currentScoreValue);
						return true;	
					}
					return false;
				}

				public void PVE_Begin ()
				{
						// Reads the in-run copy, which holds whatever
						// ItemData.resetCurrent_num_PVE last set.
						PlayerLevel = itemdata_PlayerLevel.current_num_PVE;
						int doubleAdd = 0;

						// Any positive double-coin count adds exactly one to the per-pickup coin
						// increment.
						if (itemdata_double_coins.current_num_user > 0) {
								doubleAdd = 1;
						}
						// Increments are zeroed before adding, so repeated calls replace the value
						// rather than accumulate it.
						itemdata_Coin_add.zero_CCurrent_num_user ();
						itemdata_Coin_add.changeCurrent_num_user (GameCtl.instance.getPropUseValue ("102")+ doubleAdd);
				
						itemdata_ScorePoint_add.zero_CCurrent_num_user ();
						itemdata_ScorePoint_add.changeCurrent_num_user (GameCtl.instance.getPropUseValue ("113"));

						zero_ScorePoint_tem ();
					
				}

				public void onScorebooster ()
				{
						// Raises the per-pickup score increment by the booster amount, and
						// onScorebooster_dis subtracts the same amount, so the calls come in
						// pairs; if the add hit num_usermax or the subtraction would go below
						// zero, ItemData clamps or refuses it and the pair no longer cancels.
						itemdata_ScorePoint_add.changeCurrent_num_user (GameCtl.instance.getPropUseValue ("2051"));
				}

				public void onScorebooster_dis ()
				{
						itemdata_ScorePoint_add.changeCurrent_num_user (-GameCtl.instance.getPropUseValue ("2051"));
				}




				public void Add_ScorePoint_tem (int Multiple)
				{
			
						// Example: with an increment of 5 from PVE_Begin and Multiple 3, the run
						// total grows by 15.
						itemdata_ScorePoint_tem.changeCurrent_num_user (itemdata_ScorePoint_add.current_num_user * Multiple);
				}

				public int get_ScorePoint_tem ()
				{
					return itemdata_ScorePoint_tem.current_num_user;
				}


				public void zero_ScorePoint_tem ()
				{
						itemdata_ScorePoint_tem.zero_CCurrent_num_user ();
				}


				public void Add_Coin ()
				{
						// Adds the per-pickup amount set in PVE_Begin; neither overload saves, so
						// the caller persists later.
						itemdata_Coin.changeCurrent_num_user (itemdata_Coin_add.current_num_user);
				}

				public void Add_Coin (int value)
				{
						itemdata_Coin.changeCurrent_num_user (value);
				}




				public void Add_ScorePoint_level (int value)
				{
			
						itemdata_ScorePoint_level.changeCurrent_num_user (value);
				}


				public float get_ScorePoint_levelUpdateRate ()
				{
						// Fraction of the current level threshold reached, e.g. 6000 of 12000
						// gives 0.5; this is float division, so a level of 0 yields infinity or
						// NaN rather than an exception.
						return itemdata_ScorePoint_level.current_num_user * 1f / getPlayerLevelUpdateValue ();
				}
		
	
				public int getRelifeValue (int remainCount)
				{
						// remainCount counts revives left: with three tiers, 3 left costs tier 1
						// (300), 1 left costs tier 3 (2000), and zero or less repeats the last
						// tier; more than three left has no dictionary key.
						if (remainCount <= 0) {
								return dict_relife [getRelifeCount ()];
						} else {
								return dict_relife [getRelifeCount () - remainCount + 1];
						}
				}

				public int getRelifeCount ()
				{
						return dict_relife.Count;
				}

				public bool onRelife (int value)
				{
						// Charges the cost in coins (id 101) through ItemDataCtl, which checks and
						// deducts together; false means nothing was taken.
						if (ItemDataCtl.instance.onNeedItems ("101", value)) {
			
								return true;
						} else {
								return false;
						}
				}
		
				public bool onBuy (string iditem)
				{
						// The item definition must hold needmergerequips and outidequips arrays of
						// idequip/num objects; the requirements are checked and deducted first,
						// then the outputs are granted and useritemdata is saved.
						JToken item = Service.instance.item [iditem];
						if (ItemDataCtl.instance.onNeedItems (item ["needmergerequips"])) {
								JObject[] arr = item ["outidequips"].Cast<JObject> ().ToArray ();
								ItemDataCtl.instance.getItemdatasFormItemDataUpdataStructures (arr);
								Service.instance.saveuseritemdata ();
				
								return true;
						} else {
								return false;
						}
				}
		
				public bool onUpgrade (string iditem, out bool isNoCoin)
				{
						// Level 10 is the cap; isNoCoin is true only when the level is below the
						// cap and the coins fall short.
						int level = getIditemLevel (iditem);
						if (level >= 10) {
								isNoCoin = false;
								return false;
						}
						int coin = getIditemLevel_coin (iditem);
						if (ItemDataCtl.instance.onNeedItems ("101", coin)) {
								onUpgrade_equipuserdata (iditem);
								Service.instance.saveuseritemdata ();
									isNoCoin = false;
								return true;
						} else {
								isNoCoin = true;
								return false;
						}
				}
		
				void onUpgrade_equipuserdata (string iditem)
				{
						// Levels are stored encoded by Encrypt; this writes level plus one, saves
						// equipuserdata, and fires the item's equipment event so listeners
						// refresh.
						int level = getIditemLevel (iditem); 
						Service.instance.equipuserdata [iditem] ["level"] = Encrypt.onEncrypt (level + 1);
						Service.instance.saveequipuserdata ();


						EventManager.TriggerEvent (EventManager.getEquipdataEventStr (iditem));
				}
				
				public int getIditemLevel (string iditem)
				{
						return Encrypt.onDecrypt (Service.instance.equipuserdata [iditem] ["level"].ToString ());
				}
		
				public int getIditemLevel_coin (string iditem)
				{
						int level = getIditemLevel (iditem);
						// Base cost by current level, then 1.5 times for 2011 and double for 2041,
						// e.g. level 3 costs 800, 1200 or 1600; levels outside 1 to 10 have no
						// key.
						int coin = dict_upgrade [level];
						if (iditem == "2011") {
								coin = (int)(coin * 1.5f);
						} else if (iditem == "2041") {
								coin = coin * 2;
						}
						return coin;
				}
				
				public bool getIsBuy (string iditem)
				{
						// Looks up through ItemDataCtl, which creates the item's user entry if
						// missing, so asking about an unseen item adds it with its template count.
						return itemDataCtl.getItemDataFormIditem (iditem).current_num_user > 0;
				}

				public string getIditem_currentCharacter ()
				{
						return itemdata_currentCharacter.current_num_user.ToString ();
				}

				public void setIditem_currentCharacter (string iditem)
				{
						// Goes through the ItemData setter, so the id is capped at num_usermax and
						// a negative id is refused; int.Parse throws on non-numeric text.
						itemdata_currentCharacter.current_num_user = int.Parse (iditem);
				}

				public bool getIsUnlock_Than (int idlevel_unlock)
				{
						return (itemdata_PlayerLevel.current_num_user >= idlevel_unlock);
				}

				public bool getIsUnlock_Equal (int idlevel_unlock)
				{
						return (itemdata_PlayerLevel.current_num_user == idlevel_unlock);
				}

				public void Add_itemdata_Character_unlock_number ()
				{
						itemdata_Character_unlock_number.changeCurrent_num_user (1);
				}

				public void Zero_itemdata_Character_unlock_number ()
				{
						itemdata_Character_unlock_number.zero_CCurrent_num_user ();
				}

				public void UpdateMessageNew_number ()
				{
						int newnumber = 0;
						// Badge count from 0 to 2: one for having free spins and one for pending
						// character unlocks.
						if (itemdata_wheel_number.current_num_user > 0) {
								newnumber++;
						}
						if (itemdata_Character_unlock_number.current_num_user > 0) {
								newnumber++;
						}
						itemdata_MessageNew_number.current_num_user = newnumber;
				}

				public bool getIsShowPop_share ()
				{
						if (itemdata_PlayerLevel.current_num_user == 3) {
								
								return true;
						}
						return false;
				}

				//ads
				public void onItemAdd_ads (int value)
				{
						// A negative change at zero is dropped here; any other change still passes
						// through ItemData's zero floor and num_usermax cap.
						if (value < 0 && itemdata_ads.current_num_user == 0) {
								return;
						}
						itemdata_ads.changeCurrent_num_user (value);
				}






				//SpinWheel
				public void initSpinWheel ()
				{
						// Grants one free spin per full interval since the last reset. For
						// example, with a 3600-second interval and 7300 seconds elapsed, two spins
						// are added and the timer restarts at now, so the leftover 100 seconds are
						// not carried over.
						long TodayTotalSeconds = NTPDateTime.instance.Date_UnixTime;
						int relativeTime = (int)TodayTotalSeconds - itemdata_wheel_SpanlastTIme.current_num_user;
						if (relativeTime > 0) {
								int createcount = relativeTime / Options.time_FreeSpinWheel;
								if (createcount > 0) {
										itemdata_wheel_number.changeCurrent_num_user (createcount);
										itemdata_wheel_SpanlastTIme_reset ();
										Service.instance.saveuseritemdata ();
								}
						}
				}

				public int spinWheel_FreeCount ()
				{
						return itemdata_wheel_number.current_num_user;
				}

				public System.DateTime spinWheel_nextFreeSpinTime ()
				{
						// Passes the seconds left until the next free spin (last reset plus
						// interval minus now) to Utility.UnixTimeToDateTime.
						return Utility.UnixTimeToDateTime (itemdata_wheel_SpanlastTIme.current_num_user + Options.time_FreeSpinWheel - NTPDateTime.instance.Date_UnixTime);

				}

				public bool spinWheel_freeUse ()
				{
						if (itemdata_wheel_number.current_num_user > 0) {
								// Using a free spin restarts the interval timer from now and
								// saves.
								itemdata_wheel_number.changeCurrent_num_user (-1);
								itemdata_wheel_SpanlastTIme_reset ();
								Service.instance.saveuseritemdata ();
								return true;
						} else {
								return false;
						}
				}

				void itemdata_wheel_SpanlastTIme_reset ()
				{
			
						// Zeroing and then adding gives an absolute write of the current time as
						// int, still subject to the item's num_usermax.
						itemdata_wheel_SpanlastTIme.zero_CCurrent_num_user ();
						itemdata_wheel_SpanlastTIme.changeCurrent_num_user ((int)NTPDateTime.instance.Date_UnixTime);
				}

				public bool spinWheel_CoinUse ()
				{
						// The coin cost is checked here directly rather than through
						// ItemDataCtl.onNeedItems, and the result is saved at once.
						if (itemdata_Coin.current_num_user >= Options.spinWheel_CoinUse) {
								itemdata_Coin.changeCurrent_num_user (-Options.spinWheel_CoinUse);
								Service.instance.saveuseritemdata ();
								return true;
						} else {
								return false;
						}
				}
		}
}
