using UnityEngine;
using UnityEngine.Audio;
namespace TORVARIO
{
	/// <summary>
	/// 管理游戏中音效开关
	/// </summary>
	public class SoundCtl : MonoBehaviour {
		/// <summary>
		/// 游戏音效
		/// </summary>
		public AudioMixer soundEffect;
		/// <summary>
		/// 游戏音乐
		/// </summary>
		public AudioMixer musicEffect;

		void Start()
		{
			// Toggles "21" (music) and "22" (effects) are negated: a toggle that is on means not
			// muted.
			onTriggerVolume (!ItemDataCtl.instance.getIsToggle("21"),musicEffect);
			onTriggerVolume (!ItemDataCtl.instance.getIsToggle("22"),soundEffect);
		}
		/// <summary>
		/// 设置某个AudioMixer是否静音
		/// </summary>
		/// <param name="isMute">If set to <c>true</c> is mute.</param>
		/// <param name="audioMixer">Audio mixer.</param>
		public static void onTriggerVolume(bool isMute,AudioMixer audioMixer)
		{
			if (isMute) {
				// -80 dB is the AudioMixer floor and 0 dB is unity gain. Each mixer needs an
				// exposed parameter named "volume".
				audioMixer.SetFloat ("volume", -80);
			} else {
				audioMixer.SetFloat ("volume", 0);
			}
		}
	}
}
