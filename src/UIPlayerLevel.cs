/*
 * Moves pending score into the player's level score with a one-second animated count. It adds no
 * more than the level still needs, and if a level-up follows, it shows the level-up popup and
 * possibly a share popup. Afterwards onUpdating runs again to add what remains. When there is no
 * level-up, the displayed total is checked against the best score.
 */
using UnityEngine;
using System.Collections;
using System;
using TORVARIO;
using UnityEngine.UI;
namespace TORVARIO
{
	/// <summary>
	/// 金币商店里使用 用以显示玩家等级及每张排行榜的钻石数量
	/// </summary>
	public class UIPlayerLevel : MonoBehaviour {
		
		private DataCtl dataCtl;
		public Image progressbar;
		public GameObject icoNew;
		public AudioSource audio_new;
		public Text text_scoreValue;
		
		public GameObject level_logo;
		public GameObject scoreGroup;
		
		void Start () {
			
			dataCtl=GameCtl.instance.dataCtl;
			// The bar's fill comes straight from get_ScorePoint_levelUpdateRate, here and on every
			// frame of onUpdating.
			progressbar.fillAmount=dataCtl.get_ScorePoint_levelUpdateRate();
			
			level_logo.SetActive(true);
			scoreGroup.SetActive(false);
			
		}
		
		int ScorePoint_add;
		public void onScorePoint_add()
		{
			ScorePoint_add=dataCtl.get_ScorePoint_tem();
			if(ScorePoint_add>0)
			{
				
				StartCoroutine(onUpdating());
			}
			
		}
		
		public AudioSource audioSource_ScorePoint_add;
		public void onReset()
		{
			text_scoreValue.text="0";
			icoNew.SetActive(false);
			level_logo.SetActive(false);
			scoreGroup.SetActive(true);
		}
		
		/// <summary>
		/// 更新排行榜积分及进度条
		/// </summary>
		/// <returns>The updating.</returns>
		IEnumerator onUpdating()
		{
			int PlayerLevelUpdateValue=dataCtl.getPlayerLevelUpdateValue_sub();
			// Caps this pass at what the level still needs. For example, with 40 needed and 100
			// pending, 40 are added now and 60 stay in ScorePoint_add for the next pass.
			int needAddScorePoint=Mathf.Min(PlayerLevelUpdateValue,ScorePoint_add);
			float t=0;
			float duration=1.0f;
			
			
			int lasttem=0;
			audioSource_ScorePoint_add.Play();
			
			while(t<=1)
			{
				t +=  Time.deltaTime/duration;
				// Each frame adds the change in the lerped total. Lerp clamps t, so the last frame
				// brings the sum to exactly needAddScorePoint.
				int tem=(int)Mathf.Lerp(0,needAddScorePoint,t);
				int add=tem-lasttem;
				lasttem=tem;
				ScorePoint_add=ScorePoint_add-add;
				dataCtl.Add_ScorePoint_level(add);
				
				// The label is parsed back each frame, so totals build up across passes; onReset
				// must first set it to "0" for the parse to work.
				text_scoreValue.text=(int.Parse(text_scoreValue.text)+add).ToString();
				progressbar.fillAmount=dataCtl.get_ScorePoint_levelUpdateRate();
				yield return null;
			}
			
			audioSource_ScorePoint_add.Stop();
			Debug.Log (ScorePoint_add);
			
			
			//现实升级
			if(dataCtl.checkPlayerLevelUpdate()){
				
				// A level-up empties the bar before the popup.
				progressbar.fillAmount=0;
				onShowUpdatePop();
			}else{
				
				//更新进度条及添加的value值
				if(dataCtl.onUpdate_scoreValue_best(int.Parse(text_scoreValue.text))){
					icoNew.SetActive(true);
					audio_new.Play();
				}						
			}
			
			
			// The stored pending score is cleared after every pass; later passes use the
			// ScorePoint_add field instead.
			dataCtl.zero_ScorePoint_tem();
			
			Service.instance.saveuseritemdata();
			
		}
		
		
		public AudioSource audioSource_playerUpdate;
		public Pop_playerUpdate pop_playerUpdate;
		void onShowUpdatePop()
		{
			audioSource_playerUpdate.Play();
			// The close callback is set before the popup opens, so it is in place when the closing
			// animation finishes.
			pop_playerUpdate.callback_Animator_Complete_backwards = callbackShowPop;
			pop_playerUpdate.onShowPop(false);
		}
		
		public Pop_playerUpdate_share pop_playerUpdate_share;
		void callbackShowPop()
		{
			if(dataCtl.getIsShowPop_share()){
				// The share popup's completion callback resumes the count, just as the branch
				// without a share popup does.
				Action act=()=>{
					StartCoroutine(onUpdating());
				};
				pop_playerUpdate_share.callbackcomplete = act;
				pop_playerUpdate_share.onShowPop(false);
			}else{
				StartCoroutine(onUpdating());
			}
		}
	}
}
