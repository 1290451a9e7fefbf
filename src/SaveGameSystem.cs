using UnityEngine;
using Newtonsoft.Json.Linq;

using System;
using System.IO;
using System.Collections.Generic;

namespace TORVARIO
{
		/// <summary>
		/// Saved records as JSON files on this device: persistentDataPath/save/recordId/name.json.
		/// A record with no file yet, and the system record, come from the shipped defaults
		/// (Resources database/default_name).
		/// </summary>
		public static class SaveGameSystem
		{
				const string folder_save = "save";
				const string filename_userid = "userid.txt";
				const string path_default = "database/default_";

				public static bool isinit;

				static string _recordID_user;
				static string _recordID_user_path;

				static string path_save {
						get {
								return Path.Combine (Application.persistentDataPath, folder_save);
						}
				}

				/// <summary>
				/// isinit is set before the callback, because the callback reaches Service.init,
				/// which starts loading again when it finds isinit false.
				/// </summary>
				public static void init (Action callback, bool b)
				{
						Directory.CreateDirectory (path_save);
						isinit = true;
						if (callback != null) {
								callback ();
						}
				}

				/// <summary>
				/// Made once on this device and kept in a small file beside the records; read
				/// again when persistentDataPath changes.
				/// </summary>
				public static string getRecordID_user ()
				{
						string path = Path.Combine (path_save, filename_userid);
						if (_recordID_user == null || _recordID_user_path != path) {
								_recordID_user = null;
								_recordID_user_path = path;
								if (File.Exists (path)) {
										_recordID_user = File.ReadAllText (path).Trim ();
								}
								if (string.IsNullOrEmpty (_recordID_user)) {
										_recordID_user = Guid.NewGuid ().ToString ("N");
										Directory.CreateDirectory (path_save);
										File.WriteAllText (path, _recordID_user);
								}
						}
						return _recordID_user;
				}

				public static string getRecordID_system ()
				{
						return Options.systemdata_RecordID;
				}

				/// <summary>
				/// Calls back at once with every named record. isLocal false (the system record)
				/// always takes the shipped data; there is no server here.
				/// </summary>
				public static void LoadGame (string recordId, string[] names, Action<Dictionary<string,JObject>> callback, bool isLocal)
				{
						Dictionary<string,JObject> dict = new Dictionary<string, JObject> ();
						foreach (string name in names) {
								string path = getRecordPath (recordId, name);
								if (isLocal && File.Exists (path)) {
										dict [name] = JObject.Parse (File.ReadAllText (path));
								} else {
										dict [name] = getJsonData (path_default + name) ?? new JObject ();
								}
						}
						callback (dict);
				}

				/// <summary>
				/// Always written to this device for the user record (no server here).
				/// </summary>
				public static void SaveGame (JObject data, string filename, bool isLocal)
				{
						string path = getRecordPath (getRecordID_user (), filename);
						Directory.CreateDirectory (Path.GetDirectoryName (path));
						File.WriteAllText (path, data.ToString ());
				}

				static string getRecordPath (string recordId, string name)
				{
						return Path.Combine (Path.Combine (path_save, recordId), name + ".json");
				}

				public static JObject getJsonData (string path)
				{
						string str = LoadJsonToStr (path);
						if (str == null) {
								return null;
						}
						return JObject.Parse (str);
				}

				public static string LoadJsonToStr (string path)
				{
						TextAsset textAsset = Resources.Load<TextAsset> (path);
						if (textAsset == null) {
								return null;
						}
						return textAsset.text;
				}
		}
}
