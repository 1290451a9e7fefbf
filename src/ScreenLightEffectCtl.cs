/*
 * A screen flash. onLight shows the object and plays the text animation with the given name, or
 * the idle animation when the name is null. It then fades the image from startColor to endColor,
 * and the object hides itself at the end.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

namespace TORVARIO
{
	public class ScreenLightEffectCtl : MonoBehaviour
	{
		public GameObject imageob;
		public GameObject textob;

		public Animator textanimator;
		public Text text;


		public Color endColor;

		Image image;

		private float t;
		public float speed = 0.03f;

		void Start(){
			image = imageob.GetComponent<Image>();

			reset();
		}

		public void onLight(string name,Color startColor){
			gameObject.SetActive(true);

			if(name != null){
				text.text = name;
				textanimator.Play("text",-1,0f);			
			}else{
				textanimator.Play("idle");
			}

			// A fade still running is stopped, and the new one starts from the beginning.
			StopAllCoroutines();
			t = 0;
			StartCoroutine(onLighting(startColor));
		}

		void reset(){
			t = 0;
			gameObject.SetActive(false);
		}

		IEnumerator onLighting(Color startColor){

			while(t<=1){
				image.color = Color.Lerp(startColor,endColor,t);
				// t grows by speed per frame regardless of frame time. With 0.03 the fade lasts 34
				// frames, with t running from 0 to 0.99 before 1.02 ends the loop.
				t += speed;
				yield return null;
			}

			reset();
		}
	}
}
