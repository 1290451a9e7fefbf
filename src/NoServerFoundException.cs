/*
 * Exception thrown by NTPDateTime.getServer when a DNS lookup returns no addresses; each
 * constructor forwards to Exception, including the one runtime deserialization calls.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace TORVARIO
{

	[Serializable()]

	public class NoServerFoundException : Exception {




		public NoServerFoundException() 
			: base() { } 

		public NoServerFoundException(string message) 
			: base(message) { } 

		public NoServerFoundException(string message, Exception inner) 
			: base(message, inner) { } 


		protected NoServerFoundException(SerializationInfo info, StreamingContext context) 
			: base(info, context)
		{ 
		
		
        }
	}
	
}
