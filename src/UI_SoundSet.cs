/*
 * Passes the trigger to SoundCtl.onTriggerVolume, so a toggle that is off mutes the mixer at -80
 * and a toggle that is on sets it to 0.
 */
using UnityEngine;
using UnityEngine.Audio;

namespace TORVARIO
{
	/// <summary>
	/// 声音开关
	/// </summary>
	public class UI_SoundSet : UI_Set {
		public AudioMixer audioMixer;

		protected override void onTrigger(bool isTrigger)
		{
			SoundCtl.onTriggerVolume(isTrigger,audioMixer);

		}
	}
}
