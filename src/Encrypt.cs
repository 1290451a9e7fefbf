/*
 * Converts an int to a string prefixed with '#' and back; a string without that prefix decodes to
 * 0, so "#42" gives 42.
 */
using UnityEngine;
using System;


namespace TORVARIO
{
	public class Encrypt{
		public Encrypt(){}
		
		public static string onEncrypt(int number){
			return "#"+number.ToString();
		}
		
		public static int onDecrypt(string encrypted){
			if( encrypted.StartsWith("#") ){
				return System.Convert.ToInt32( encrypted.Substring(1) );
			}else{
				return 0;
			}
		}
		
		
	}
	
}
