/*
 * Singleton MonoBehaviour that holds the game's JSON data: item definitions and user-data
 * templates from the base database, the UI language table, system data and the three saved user
 * files. init loads the static parts, loaduseritemdata and loadsystemdata receive loaded files
 * from outside, and the save methods write the user files back through SaveGameSystem. ItemDataCtl
 * and DataCtl change these JObjects in place and then call the save methods.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

using System.Collections.Generic;
using System.Linq;

namespace TORVARIO
{
		public class Service : MonoBehaviour
		{
				/// <summary>
				/// The file names double as the keys loaduseritemdata reads from its dictionary.
				/// </summary>
				const string filename_useritemdata = "useritemdata";
				const string filename_equipuserdata = "equipuserdata";
				const string filename_userinfo = "userinfo";
				JObject _basedata;
		
				public LevelData levelData;
				public JObject userinfo;
				public JObject systemdata;
				public JObject item;

				public JObject userdatastructure;

				public JObject equipuserdata;
				public JObject useritemdata;
		
				public JObject uilanguage;

				public GameObject currentPlayer;
				static Service _instance;

		
				public bool isWarBeforeShowShop;
				
				
				public static bool isActive {
						get {

								return (_instance != null);
						}
				}
		
				public static Service instance {
						get {
								// As in ItemDataCtl, first access finds or creates the object and
								// calls init once; only a newly created object is marked
								// DontDestroyOnLoad.
								if (_instance == null) {
										_instance = FindObjectOfType (typeof(Service)) as Service;
										if (_instance == null) {
												var go = new GameObject ("_Service");
												DontDestroyOnLoad (go);
												_instance = go.AddComponent<Service> ();
										}
										_instance.init ();

								}
								return _instance;
						}
				}
		
				void Start ()
				{
						// Touching instance makes a scene-placed Service run init even if nothing
						// else has asked for it yet.
						Service c = Service.instance;
				}
		
				void init ()
				{
						// Loaded on every init: the item definitions and the userdatastructure
						// templates that getuseritemdataFromIditem clones.
						_basedata = SaveGameSystem.getJsonData ("database/base");
						item = (JObject)_basedata ["item"];
						userdatastructure = (JObject)_basedata ["userdatastructure"];
						levelData = new LevelData ();
				
						SystemLanguage language = Application.systemLanguage;
				
						// The language file is chosen by the system language name, with English as
						// the fallback when loading returns null.
						string str = SaveGameSystem.LoadJsonToStr ("JsonData/UIlanguage/" + language.ToString ());
				
						if (str == null) {
								
								str = SaveGameSystem.LoadJsonToStr ("JsonData/UIlanguage/English");
						}
						uilanguage = JObject.Parse (str);

						if (!SaveGameSystem.isinit) {
								Debug.Log ("service LoadScreen.initData");
								LoadScreen.initData (false);
						}
						initOther ();
				}
		
				void initOther ()
				{
			
				}
		
				public void loadsystemdata (Dictionary<string,JObject> dict)
				{
						if (dict.ContainsKey (Options.systemdata)) {
								systemdata = dict [Options.systemdata];

						}
				}
		
				
		
				public void loaduseritemdata (Dictionary<string,JObject> dict)
				{
						// All three keys must be present, since the dictionary indexer throws
						// otherwise; loadsystemdata, by contrast, skips a missing key.
						useritemdata = dict [filename_useritemdata];	
						equipuserdata = dict [filename_equipuserdata];
						userinfo = dict [filename_userinfo];

				}

				//指定物品的独立userdata格式创建
				public JObject getuseritemdataFromIditem (string iditem)
				{
						JToken u;
			
						// A missing entry is made from the item's template, deep-cloned so that
						// items do not share one object, and stored in useritemdata so it is saved
						// with the rest.
						if (!useritemdata.TryGetValue (iditem, out u)) {
				
								JObject itemdata = (JObject)item [iditem];
				
								u = userdatastructure [itemdata ["iduserdatastructure"].ToString ()] ["structure"].DeepClone ();
								useritemdata [iditem] = u;
			
						}
		
						return (JObject)u;
				}
		
				public JObject[] getItem_outidequips (string iditem)
				{
			
						JToken tem = item [iditem];
				
						// Returns null rather than an empty array when the item has no
						// outidequips.
						if (tem ["outidequips"] != null) {
								return tem ["outidequips"].Cast<JObject> ().ToArray ();
						} else {
								return null;
						}
				}
		
				
				public void saveuseritemdata ()
				{
			

						// Each save writes one JObject under its file name and passes
						// Options.isLocal_userdata through.
						SaveGameSystem.SaveGame (useritemdata, filename_useritemdata, Options.isLocal_userdata);
				}
				
				public void saveequipuserdata ()
				{
						
						SaveGameSystem.SaveGame (equipuserdata, filename_equipuserdata, Options.isLocal_userdata);
				}
		
				public void saveuserinfo ()
				{
						SaveGameSystem.SaveGame (userinfo, filename_userinfo, Options.isLocal_userdata);
				}
		
				public void Load_show ()
				{

				}
		
				public void Load_hide ()
				{

				}
		}
}
