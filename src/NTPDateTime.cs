/*
 * Fetches network time over NTP on a background thread and then serves a running clock from it.
 * The instance getter finds or creates one persistent component and calls init, which picks a
 * random starting server, starts the request thread and starts a coroutine that waits for it. The
 * thread writes ntpDate and clears threadRunning; the coroutine sees this on the main thread,
 * stamps rcvAppDate, raises NTPCOMPLETE and closes the thread and socket.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections;
using System.Threading;
using TORVARIO;

using UnityEngine;






namespace TORVARIO
{
public class NTPDateTime :MonoBehaviour {

	/// <summary>
	/// Decoded server time, written by the request thread before it clears threadRunning.
	/// </summary>
	DateTime ntpDate = default(DateTime);
	/// <summary>
	/// Time.realtimeSinceStartup when the coroutine saw the reply; Date measures elapsed time from
	/// here.
	/// </summary>
	float rcvAppDate = 0.0f;

	private const int requestTimeout = 6000;
	private const int timesForEachServer = 3;
	private const byte offTime = 40;

	//ntp-server
	public static string[] srvs = new string[]{"pool.ntp.org","time.apple.com","time.nist.gov"};



	private Thread thread = null;
	private Socket sock = null;
	private byte[] rcvData = null;

	private static NTPDateTime _instance;
	private uint lastSrv = default(uint);
	/// <summary>
	/// Starts true and is cleared only after a successful reply, so it stays true if every attempt
	/// fails and Date keeps returning default.
	/// </summary>
	private volatile bool threadRunning = true;
	/// <summary>
	/// Counts attempts across all calls and is never reset; a failed attempt retries while it is
	/// below timesForEachServer.
	/// </summary>
	private volatile int Request_count = 0;
	public static bool isActive{ get { return _instance != null; } }
	public static NTPDateTime instance
	{
		get
		{
			if (_instance == null){
				_instance = FindObjectOfType(typeof(NTPDateTime)) as NTPDateTime;
				if (_instance == null){
					var go = new GameObject("_" + typeof(NTPDateTime).Name);
					DontDestroyOnLoad(go);
					_instance =	go.AddComponent<NTPDateTime>();
				}
				_instance.init ();
			}

			return _instance;
		}
	}






	private void init(){
		System.Random random = new System.Random (System.DateTime.Now.Millisecond);
		// getServer increments before use, so a draw of 2 sends the first query to index 0.
		lastSrv = (uint)random.Next (0, NTPDateTime.srvs.Length);
		SyncDate ();
		StartCoroutine(WaitForRequest());
	}


	private IPAddress getServer(){

		lastSrv = (++lastSrv) % (uint)NTPDateTime.srvs.Length; 

		IPAddress[] addr = Dns.GetHostEntry (NTPDateTime.srvs[lastSrv]).AddressList;

		if (addr == null || addr.Length == 0)
			throw new NoServerFoundException("no ip found");

		return addr [0];
	}




	/// <summary>  
	/// Gets lastest NTP time.  
	/// </summary>  
	/// <returns>  
	/// Network time  
	/// </returns>  
	public DateTime GetNetworkTime()  
	{  

		const string ntpServer = "time.windows.com";   
		// NTP消息是用于NTP客户端和NTP服务器之间的数据包。这些是小型的UDP报文，使用端口123。   
		var ntpData = new byte[48];   
		//设置报文头。LI.VN.Mode（设置 Leap Indicator, Version Number, and Mode values）   
		//相当于ntpData[0] = 00011011（本地时钟未同步，版本号3，客户端模式）
		ntpData[0] = 0x1B; 

		var addresses = Dns.GetHostEntry(ntpServer).AddressList;   

		var ep = new IPEndPoint(addresses[0], 123);  

		//创建socket  
		var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);  
		//连接远程主机  
		socket.Connect(ep);  
		socket.ReceiveTimeout = 3000;  
		//发送数据  
		socket.Send(ntpData);  
		//阻塞当前Socket直至接收到数据  
		socket.Receive(ntpData);  
		//关闭socket  
		socket.Close();  

		const byte serverReplyTime = 40;   

		//获取秒的整数部分   
		ulong intPart= BitConverter.ToUInt32(ntpData, serverReplyTime);   
		//获取秒的小数部分   
		ulong intPartTicks= BitConverter.ToUInt32(ntpData, serverReplyTime+4);   

		//以大小端的方式计算   
		intPart= SwapEndianness(intPart);   
		intPartTicks= SwapEndianness(intPartTicks);  

		// The fraction is scaled by 1000 over 2^32, so a fraction of 0x80000000 adds 500
		// milliseconds.
		var milliseconds = (intPart * 1000) + ((intPartTicks * 1000) / 0x100000000L);   

		//NTP时间默认为UTC时间格式   
		var networkDateTime = (new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).AddMilliseconds((long)milliseconds);   

		return networkDateTime.ToLocalTime();  

	}

	static uint SwapEndianness(ulong x)  
	{  
		return (uint)(((x & 0x000000ff) << 24) +  
			((x & 0x0000ff00) << 8) +  
			((x & 0x00ff0000) >> 8) +  
			((x & 0xff000000) >> 24));  
	}



	public void SyncDate(){
		threadRunning = true;
		thread =new Thread (new ThreadStart (Request));
		thread.Start ();
	}





	private void Request(){
		onRequest ();
	}

	private void onRequest(){
		Request_count += 1;

		try {

			IPAddress addr = getServer ();



			IPEndPoint ip = new IPEndPoint (addr, 123);
			sock = new Socket (AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			sock.ReceiveTimeout = requestTimeout;
			sock.Connect (ip);



			var data = new byte[48];
			// Header byte 0x23 sets leap indicator 0, version 4 and client mode 3; the rest of the
			// 48-byte packet stays zero.
			data [0] = 0x23;
			for (int i = 1; i < 48; i++) {
				data [i] = 0;
			}
			sock.Send (data);
			sock.Receive (data);

			// Bytes 40 to 43 hold the transmit timestamp's seconds since 1900 in big-endian order;
			// reversing them lets BitConverter read them on a little-endian machine.
			byte[] timeInt = new byte[4] {
				data [43],
				data [42],
				data [41],
				data [40]
			};
			byte[] timeFrac = new byte[4] {
				data [47],
				data [46],
				data [45],
				data [44]
			};
			
			// Seconds times 1000 plus the fraction in milliseconds; uint times int promotes to
			// long, so neither term overflows.
			long time = BitConverter.ToUInt32(timeInt, 0) * 1000L + ((BitConverter.ToUInt32(timeFrac, 0) * 1000) / 0x100000000L);
			
			sock.Close();


			ntpDate = new DateTime(1900, 1, 1);
			ntpDate += TimeSpan.FromTicks(time * 10000);
			ntpDate = ntpDate.ToLocalTime();
			Debug.Log (ntpDate);
			threadRunning = false;
		} catch (Exception ex) {
			Debug.Log (ex.Message + Request_count);
			// Each retry runs on the same thread through a recursive call, and getServer moves it
			// to the next host.
			if (Request_count < timesForEachServer) {
		 		onRequest ();
			} else {
				onClosethread();
			}
		}
		
	}

	void OnApplicationQuit()
	{
		//停止进程  
		onClosethread();
	}

	private void onClosethread(){
		if (thread != null) {
			thread.Abort();
		}
		
		if (sock != null) {
			sock.Close ();
		}
	}

	private IEnumerator WaitForRequest()
	{

		while (threadRunning) {
			// Every request failed and the thread has ended: the time stays unknown, so no
			// NTPCOMPLETE is sent.
			if (!thread.IsAlive && threadRunning) {
				yield break;
			}
			yield return null;
		}

		rcvAppDate = Time.realtimeSinceStartup; 
		EventManager.TriggerEvent (LevelEvent.NTPCOMPLETE);
		onClosethread ();
	}

	public DateTime Date{
		get{
			if (threadRunning) {
				return default(DateTime);
			}
				
			// Example: if the reply decoded to 12:00:00 and 90.5 s of realtime have passed since
			// rcvAppDate, this returns 12:01:30.5.
			return ntpDate.AddSeconds (Time.realtimeSinceStartup - rcvAppDate);
		}
	}

	public long Date_UnixTime{
		get{
			return Utility.ConvertToUnixTime(Date);
		}
	}




	public bool isInitComplete{
		get{
			return !threadRunning;
		}
	}

}
}
