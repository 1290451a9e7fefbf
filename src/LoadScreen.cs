/*
 * Starts the save system, then reads saved data into the Service and begins an asynchronous load
 * of the "warbegin" scene. The work is chained through callbacks. SaveGameSystem.init runs the
 * first-load action. That action loads system data when isLoadWarBefore is true, and then loads
 * user item, equipment and info data. When isLoadWarBefore is true, a coroutine on the static
 * instance fades the image's alpha toward zero as the scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Newtonsoft.Json.Linq;

using System;
using System.Collections;
using System.Collections.Generic;

namespace TORVARIO{
	public class LoadScreen : MonoBehaviour{

		public static LoadScreen instance;

		public UnityEngine.UI.Image image;

		/// <summary>
		/// instance is set before initData because the fade coroutine in the load chain runs on it.
		/// </summary>
		void Awake(){
			instance = this;

			initData ();
		}

		/// <summary>
		/// With isLoadWarBefore false, system data is skipped and no fade starts, so that path
		/// never touches instance.
		/// </summary>
		public static void initData(bool isLoadWarBefore = true){
			System.Action gofirstload = delegate() {



				System.Action loadGame_user = delegate() {
					
					SaveGameSystem.LoadGame(SaveGameSystem.getRecordID_user(),new string[]{ "useritemdata","equipuserdata","userinfo"},delegate(Dictionary<string, JObject> dict) {

						Service.instance.loaduseritemdata(dict);

						AsyncOperation _AsyncOperation = SceneManager.LoadSceneAsync("warbegin");//opensence


						if(isLoadWarBefore){
							instance.StartCoroutine(onLoadScreen(_AsyncOperation));
						}

						
					},Options.isLocal_userdata);
					

				};
				
				if(isLoadWarBefore){
					SaveGameSystem.LoadGame(SaveGameSystem.getRecordID_system(),new string[]{ Options.systemdata},delegate(Dictionary<string, JObject> dict) {
						
						Service.instance.loadsystemdata(dict);
						
						loadGame_user();
						
						
					},false);
				}else{
					loadGame_user();
				}
			};




			SaveGameSystem.init(gofirstload,true);
		}


		static IEnumerator onLoadScreen(AsyncOperation _AsyncOperation){

			Color color = instance.image.color;
			while(!_AsyncOperation.isDone){

				// The colour's RGB is captured once and only alpha changes, as 1 minus progress;
				// for example, progress 0.4 gives alpha 0.6.
				instance.image.color = new Color(color.r,color.g,color.b,1f-_AsyncOperation.progress);
				yield return null;
			}
		}		

	}
}
