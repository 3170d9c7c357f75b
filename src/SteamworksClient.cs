using UnityEngine;
using Steamworks;

public class SteamworksClient : MonoBehaviour {

	#region Singleton
	/// <summary>
	/// These flags are set elsewhere and only read here. Once a flag is true, its achievement
	/// unlocks on the next frame in which the stats are valid.
	/// </summary>
	public static bool everStarted;
	public static bool everBuy;
	public static bool everDetail;
	public static bool everDrive;
	public static bool everCar;

	private static SteamworksClient s_instance;
	private static SteamworksClient Instance {
		get {
			if (s_instance == null) {
				s_instance = new GameObject("SteamworksClient").AddComponent<SteamworksClient>();
			}
			return s_instance;
		}
	}

	void Awake() {
		// The first instance survives scene loads, and any later copy destroys itself. The log
		// shows whether SteamManager finished initializing before this Awake.
		if (s_instance == null) {
			s_instance = this;
			DontDestroyOnLoad(gameObject);
			SteamDebug.Log(SteamManager.Initialized ? "Inited = TRUE" : "Inited = FALSE (check Script Execution Order)");
		} else {
			Destroy(gameObject);
		}
	}
	#endregion

	class Achievement_t {
		public GameAchievement m_eAchievementID;
		public string m_strName;
		public string m_strDescription;
		public bool m_bAchieved;

		/// <summary>
		/// Creates an Achievement. You must also mirror the data provided here in https://partner.steamgames.com/apps/achievements/yourappid
		/// </summary>
		/// <param name="achievementID">The "API Name Progress Stat" used to uniquely identify the achievement.</param>
		/// <param name="name">The "Display Name" that will be shown to players in game and on the Steam Community.</param>
		/// <param name="desc">The "Description" that will be shown to players in game and on the Steam Community.</param>
		public Achievement_t(GameAchievement achievementID, string name, string desc) {
			m_eAchievementID = achievementID;
			m_strName = name;
			m_strDescription = desc;
			m_bAchieved = false;
		}
	}

	// Our GameID
	private CGameID m_GameID;

	// Did we get the stats from Steam?
	private bool m_bRequestedStats;
	private bool m_bStatsValid;

	// Should we store stats this frame?
	private bool m_bStoreStats;

	// Steam Callbacks/Callresults
	private Callback<UserStatsReceived_t> m_UserStatsReceived;
	private Callback<UserStatsStored_t> m_UserStatsStored;
	private Callback<UserAchievementStored_t> m_UserAchievementStored;

	private Achievement_t[] m_Achievements = {
		new Achievement_t(GameAchievement.FIRSTRUN, "", ""),
		new Achievement_t(GameAchievement.DETAIL, "", ""),
		new Achievement_t(GameAchievement.CAR, "", ""),
		new Achievement_t(GameAchievement.DRIVE, "",""),
		new Achievement_t(GameAchievement.BUY, "", "")
};

	// Use this for initialization
	void Start() {

		// SteamManager not initialized, don't start Steam.
		if (!SteamManager.Initialized) {
			// Without Steam, none of the callbacks are registered, and Update also returns
			// immediately.
			return;
		}

		m_GameID = new CGameID(SteamUtils.GetAppID());
		// The Callback objects are kept in fields so they remain alive and keep receiving results.
		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		m_UserAchievementStored = Callback<UserAchievementStored_t>.Create(OnAchievementStored);

		m_bRequestedStats = false;
		m_bStatsValid = false;
        SteamDebug.Log("USERNAME : " + SteamFriends.GetPersonaName());
		SteamDebug.Log("Game ID : " + m_GameID.m_GameID);
		SteamDebug.Log("Installed? : " + (SteamApps.BIsAppInstalled(new AppId_t(876140)) ? "YES" : "NO"));
        SteamDebug.Log("App Supports Languages : " + SteamApps.GetAvailableGameLanguages());
        SteamDebug.Log("Selected Language : " + SteamApps.GetCurrentGameLanguage());
	}

	void Update() {
		if (!SteamManager.Initialized) {
			return;
		}

		// Do we need to get Steam Stats Data?
		if (!m_bRequestedStats) {
			// Is Steam Loaded? if no, can't get stats, done
			if (!SteamManager.Initialized) {
				m_bRequestedStats = true;
				return;
			}
			
			// If yes, request our stats
			bool bSuccess = SteamUserStats.RequestCurrentStats();

			// This function should only return false if we weren't logged in, and we already checked that.
			// But handle it being false again anyway, just ask again later.
			m_bRequestedStats = bSuccess;
		}

		// Achievements are neither evaluated nor stored until OnUserStatsReceived has reported OK
		// for this game.
		if (!m_bStatsValid) {
			return;
		}
		
		EvaluateAchievements();

		// The flag stays set if StoreStats fails, so storing is retried on every following frame.
		if (m_bStoreStats) {
			StoreStats();              

			bool bSuccess = SteamUserStats.StoreStats();
			// If this failed, keep the flag and try again next frame.
			m_bStoreStats = !bSuccess;
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: Unlock achievements whose conditions were met
	//-----------------------------------------------------------------------------
	void EvaluateAchievements() {
		foreach (var ach in m_Achievements) {
			// Achievements that are already achieved, whether loaded from Steam or unlocked in
			// this run, are skipped, so each one is unlocked at most once.
			if (ach.m_bAchieved) continue;
			switch (ach.m_eAchievementID) {
				case GameAchievement.FIRSTRUN:
					if (everStarted) {
						UnlockAchievement(ach);
					} break;
				case GameAchievement.DETAIL:
					if (everDetail) {
						UnlockAchievement(ach);
					} break;
				case GameAchievement.CAR:
					if (everCar) {
						UnlockAchievement(ach);
					} break;
				case GameAchievement.DRIVE:
					if (everDrive) {
						UnlockAchievement(ach);
					} break;
				case GameAchievement.BUY:
					if (everBuy) {
						UnlockAchievement(ach);
					} break;
			}
		}
	}

	void StoreStats() {
	}

	/// <summary>
	/// Only a win or loss state requests a store, and only after the stats have been received.
	/// </summary>
	public void OnGameStateChange(EClientGameState eNewState) {
		if (!m_bStatsValid) {
			return;
		}
		switch (eNewState) {
			case EClientGameState.k_EClientGameWinner:
			case EClientGameState.k_EClientGameLoser:
				// Store stats to Steam
				m_bStoreStats = true;
				break;
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: We have stats data from Steam. It is authoritative, so update
	//			our data with those results now.
	//-----------------------------------------------------------------------------
	void OnUserStatsReceived(UserStatsReceived_t pCallback) {
		if (!SteamManager.Initialized) {
			return;
		}

		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID) {
			if (EResult.k_EResultOK == pCallback.m_eResult) {
			Debug.Log("Received stats and achievements from Steam\n");

			m_bStatsValid = true;

			// load achievements
			foreach (var ach in m_Achievements) {
				// The enum member name is used as the Steam API name, so renaming a
				// GameAchievement member breaks the lookup. A successful read replaces the empty
				// name and description with Steam's display text.
				bool ret = SteamUserStats.GetAchievement(ach.m_eAchievementID.ToString(), out ach.m_bAchieved);
				if (ret) {
					ach.m_strName = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "name");
					ach.m_strDescription = SteamUserStats.GetAchievementDisplayAttribute(ach.m_eAchievementID.ToString(), "desc");
				} else {
					Debug.LogWarning("SteamUserStats.GetAchievement failed for Achievement " + ach.m_eAchievementID + "\nIs it registered in the Steam Partner site?");
				}
			}
			} else {
				Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: Our stats data was stored!
	//-----------------------------------------------------------------------------
	void OnUserStatsStored(UserStatsStored_t pCallback) {
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID) {
			if (EResult.k_EResultOK == pCallback.m_eResult) {
				Debug.Log("StoreStats - success");
			} else if (EResult.k_EResultInvalidParam == pCallback.m_eResult) {
				// One or more stats we set broke a constraint. They've been reverted,
				// and we should re-iterate the values now to keep in sync.
				Debug.Log("StoreStats - some failed to validate");
				// Fake up a callback here so that we re-load the values.
				UserStatsReceived_t callback = new UserStatsReceived_t();
				callback.m_eResult = EResult.k_EResultOK;
				callback.m_nGameID = (ulong)m_GameID;
				// Replays a successful receive to reload the values from Steam after a store was
				// rejected.
				OnUserStatsReceived(callback);
			} else {
				Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
			}
		}
	}

	//-----------------------------------------------------------------------------
	// Purpose: An achievement was stored
	//-----------------------------------------------------------------------------
	void OnAchievementStored(UserAchievementStored_t pCallback) {
		// We may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID) {
			// A maximum progress of zero means a full unlock rather than a progress update.
			if (0 == pCallback.m_nMaxProgress) {
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
			} else {
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
			}
		}
	}
	private void UnlockAchievement(Achievement_t achievement) {
		// The local flag is set first so that EvaluateAchievements does not call SetAchievement
		// again on the next frame.
		achievement.m_bAchieved = true;

		// mark it down
		SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());

		// Store stats end of frame
		m_bStoreStats = true;
	}
}
