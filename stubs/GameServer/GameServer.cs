// Stand-in for the game's own server client Mobile.GameServer (the server is not rebuilt here): device registration and login.
using System;

namespace Mobile
{
	/// <summary>The session the server handed out: sync is the token that heartbeats carry.</summary>
	public partial class GameModel
	{
		public string uid;
		public string sync;
	}

	/// <summary>
	/// Reg() registers this device: the server makes a new uid and sync token (no commas, as the stats
	/// line needs), stored through SaveManager.SaveUid / SaveSync, and gameModel holds the session;
	/// it is reported as StatServer.GameReg. A device registered in an earlier run (SaveManager's uid
	/// and sync) resumes that session, reported once a run as StatServer.GameLogin.
	/// </summary>
	public partial class GameServer
	{
		static GameServer instance;
		GameModel model;
		// The SaveManager of the run the session belongs to.
		object owner;

		public static GameServer Instance
		{
			get { return instance ?? (instance = new GameServer()); }
		}

		/// <summary>The current session, or null while this device has none.</summary>
		public GameModel gameModel
		{
			get
			{
				dynamic save = Save();
				string uid = save.uid, sync = save.sync;
				if (model != null && (model.uid != uid || !ReferenceEquals(owner, save)))
					model = null;   // a cleared save or a new run drops the session
				if (model == null && !string.IsNullOrEmpty(uid) && !string.IsNullOrEmpty(sync))
				{
					model = new GameModel { uid = uid, sync = sync };
					owner = save;
					UnityEngine.Debug.Log("GameServer: session resumed uid=" + uid);
					Stats().GameLogin();
				}
				return model;
			}
		}

		public void Reg()
		{
			dynamic save = Save();
			model = new GameModel { uid = Guid.NewGuid().ToString("N"), sync = Guid.NewGuid().ToString("N") };
			save.SaveUid(model.uid);
			save.SaveSync(model.sync);
			owner = save;
			UnityEngine.Debug.Log("GameServer: registered device uid=" + model.uid + " sync=" + model.sync);
			Stats().GameReg();
		}

		// The game's SaveManager._inst (the Game assembly references this one, so it is found by name).
		static object Save()
		{
			return Type.GetType("SaveManager, Game").GetField("_inst").GetValue(null);
		}

		// The game's StatServer.Instance.
		static dynamic Stats()
		{
			return Type.GetType("StatServer, Game").GetProperty("Instance").GetValue(null);
		}
	}
}
