using UnityEngine;
namespace TORVARIO
{
	/// <summary>
	/// 转轮砖头出口
	/// </summary>
	public class Wheel_out : MonoBehaviour {
		/// <summary>
		/// 当前砖头出口相关信息
		/// </summary>
		public WheelOut_struct[] outs;

	}
}
