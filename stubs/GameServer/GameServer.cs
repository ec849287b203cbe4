// Stand-in for the game's own server client Mobile.GameServer (the server is not rebuilt here): device registration.
//
// The original client stored what the server answered through the game's SaveManager (SaveUid,
// SaveSync), which lives in the Game assembly; that assembly references this one, so the call
// goes through reflection: the loaded type named "SaveManager" (assembly "Game" first), its static
// field _inst, and its public methods SaveUid(string) / SaveSync(string) and fields uid / sync.
using System;
using System.Linq;
using System.Reflection;

namespace Mobile
{
	/// <summary>The session the server handed out: sync is the token that heartbeats carry.</summary>
	public partial class GameModel
	{
		public string uid;
		public string sync;
	}

	/// <summary>
	/// Reg() registers this device: the server makes a new uid and sync token (Guid-based, no
	/// commas, as the stats line needs), stored through SaveManager.SaveUid / SaveSync, and
	/// gameModel holds the session. A device registered in an earlier run (SaveManager's uid and
	/// sync loaded from PlayerPrefs) resumes that session: gameModel is made from them on first read.
	/// </summary>
	public partial class GameServer
	{
		static GameServer instance;
		GameModel model;

		public static GameServer Instance
		{
			get { return instance ?? (instance = new GameServer()); }
		}

		/// <summary>The current session, or null while this device has none.</summary>
		public GameModel gameModel
		{
			get
			{
				object save = SaveManagerInstance();
				if (save == null)
					return model;
				string uid = ReadString(save, "uid");
				string sync = ReadString(save, "sync");
				// A session belongs to the uid the game holds (a cleared save drops it).
				if (model != null && model.uid != uid)
					model = null;
				if (model == null)
				{
					if (!string.IsNullOrEmpty(uid) && !string.IsNullOrEmpty(sync))
					{
						model = new GameModel { uid = uid, sync = sync };
						UnityEngine.Debug.Log("GameServer: session resumed uid=" + uid);
					}
				}
				return model;
			}
		}

		public void Reg()
		{
			object save = SaveManagerInstance();
			if (save == null)
			{
				UnityEngine.Debug.LogWarning("GameServer: Reg ignored: no SaveManager to store the registration");
				return;
			}
			string uid = Guid.NewGuid().ToString("N");
			string sync = Guid.NewGuid().ToString("N");
			Call(save, "SaveUid", uid);
			Call(save, "SaveSync", sync);
			model = new GameModel { uid = uid, sync = sync };
			UnityEngine.Debug.Log("GameServer: registered device uid=" + uid + " sync=" + sync);
		}

		static Type saveManagerType;

		static object SaveManagerInstance()
		{
			if (saveManagerType == null)
			{
				Assembly[] all = AppDomain.CurrentDomain.GetAssemblies();
				saveManagerType = all.Where(a => a.GetName().Name == "Game").Concat(all)
					.Select(a => a.GetType("SaveManager", false))
					.FirstOrDefault(t => t != null);
				if (saveManagerType == null)
					return null;
			}
			FieldInfo f = saveManagerType.GetField("_inst", BindingFlags.Public | BindingFlags.Static);
			object save = f == null ? null : f.GetValue(null);
			// A destroyed component (UnityEngine.Object == null) counts as none.
			if (save is UnityEngine.Object o && o == null)
				return null;
			return save;
		}

		static string ReadString(object save, string field)
		{
			FieldInfo f = save.GetType().GetField(field, BindingFlags.Public | BindingFlags.Instance);
			return f == null ? null : f.GetValue(save) as string;
		}

		static void Call(object save, string method, string value)
		{
			MethodInfo m = save.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, null, new[] { typeof(string) }, null);
			if (m == null)
				throw new MissingMethodException("SaveManager", method);
			m.Invoke(save, new object[] { value });
		}
	}
}
