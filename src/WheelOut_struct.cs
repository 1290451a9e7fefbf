using UnityEngine;

namespace TORVARIO
{
	/// <summary>
	/// A prize of a wheel slice: the item and how many, its chance, the image shown when won, and
	/// whether the number is shown with it.
	/// </summary>
	[System.Serializable]
	public struct WheelOut_struct
	{
		public string iditem;
		public int number;
		public float rate;
		public GameObject winImage;
		public bool isViewNumber;
	}
}
