// Stand-in for Steamworks.NET: an in-process Steam client (no network) offering only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2,
        k_EResultInvalidParam = 8,
    }

    public enum EClientGameState
    {
        k_EClientGameStartServer,
        k_EClientGameActive,
        k_EClientGameWinner,
        k_EClientGameLoser,
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public static bool operator ==(AppId_t x, AppId_t y) => x.m_AppId == y.m_AppId;
        public static bool operator !=(AppId_t x, AppId_t y) => !(x == y);
        public override bool Equals(object other) => other is AppId_t id && this == id;
        public override int GetHashCode() => m_AppId.GetHashCode();
    }

    public struct CGameID
    {
        public ulong m_GameID;

        // An app's game id is its app id in the low 24 bits, with type "app" (0) above.
        public CGameID(AppId_t nAppID)
        {
            m_GameID = nAppID.m_AppId & 0xFFFFFFu;
        }

        public static explicit operator ulong(CGameID that) => that.m_GameID;
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }

    public static class SteamAPI
    {
        internal static readonly List<Action<object>> s_Callbacks = new List<Action<object>>();
        private static readonly Queue<object> s_Results = new Queue<object>();

        internal static bool IsInitialized { get; private set; }

        public static bool Init()
        {
            // Init succeeds unless the NO_STEAM environment variable is set to a non-empty value,
            // while the real Init fails when no Steam client is running.
            IsInitialized = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("NO_STEAM"));
            return IsInitialized;
        }

        // Results queued while dispatching (by a handler) wait for the next call, as with a real client.
        public static void RunCallbacks()
        {
            for (int count = s_Results.Count; count > 0 && s_Results.Count > 0; count--)
            {
                object result = s_Results.Dequeue();
                foreach (Action<object> dispatch in s_Callbacks.ToArray())
                {
                    dispatch(result);
                }
            }
        }

        public static void Shutdown()
        {
            s_Callbacks.Clear();
            s_Results.Clear();
            IsInitialized = false;
        }

        internal static void Enqueue(object result)
        {
            s_Results.Enqueue(result);
        }
    }

    public sealed class Callback<T> where T : struct
    {
        public delegate void DispatchDelegate(T param);

        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func)
        {
            m_Func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            Callback<T> callback = new Callback<T>(func);
            // The handler stays registered until SteamAPI.Shutdown clears the list; unlike the
            // library's Callback, this one has no Unregister or Dispose.
            SteamAPI.s_Callbacks.Add(callback.Dispatch);
            return callback;
        }

        private void Dispatch(object result)
        {
            if (result is T param && m_Func != null)
            {
                m_Func(param);
            }
        }
    }

    public static class SteamUtils
    {
        /// <summary>
        /// Gives a fixed id, while the library returns the id of the app that is actually running.
        /// </summary>
        public static AppId_t GetAppID() => new AppId_t(480);
    }

    public static class SteamApps
    {
        public static string GetCurrentGameLanguage()
        {
            // Reads the STEAM_LANGUAGE environment variable and falls back to english, while the
            // library reports the language chosen in the Steam client.
            string language = Environment.GetEnvironmentVariable("STEAM_LANGUAGE");
            return string.IsNullOrEmpty(language) ? "english" : language;
        }

        public static string GetAvailableGameLanguages() => "english,russian,schinese";

        public static bool BIsAppInstalled(AppId_t appID) => appID == SteamUtils.GetAppID();
    }

    public static class SteamFriends
    {
        public static string GetPersonaName()
        {
            // Uses the USER environment variable or Player, not a Steam profile name.
            string user = Environment.GetEnvironmentVariable("USER");
            return string.IsNullOrEmpty(user) ? "Player" : user;
        }
    }

    public static class SteamUser
    {
        // Stand-in only (not Steam API): tests set this to simulate being logged off.
        public static bool LoggedOn = true;

        public static bool BLoggedOn() => LoggedOn;
    }

    public static class SteamUserStats
    {
        private static readonly HashSet<string> s_Unlocked = new HashSet<string>();
        private static readonly List<string> s_SetSinceStore = new List<string>();

        private static ulong GameID => (ulong)new CGameID(SteamUtils.GetAppID());

        public static bool RequestCurrentStats()
        {
            if (!SteamUser.BLoggedOn())
            {
                return false;
            }
            SteamAPI.Enqueue(new UserStatsReceived_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            // Every name counts as defined here, so this and SetAchievement always return true;
            // the library returns false for a name the app does not define.
            pbAchieved = s_Unlocked.Contains(pchName);
            return true;
        }

        public static string GetAchievementDisplayAttribute(string pchName, string pchKey)
        {
            // The name and description are built from the API name, not read from the app's
            // achievement setup as in the library.
            switch (pchKey)
            {
                case "name": return pchName;
                case "desc": return "Description of " + pchName;
                default: return string.Empty;
            }
        }

        public static bool SetAchievement(string pchName)
        {
            // Only a newly unlocked achievement is reported by the next store.
            if (s_Unlocked.Add(pchName))
            {
                s_SetSinceStore.Add(pchName);
            }
            return true;
        }

        public static bool StoreStats()
        {
            if (!SteamUser.BLoggedOn())
            {
                return false;
            }
            SteamAPI.Enqueue(new UserStatsStored_t { m_nGameID = GameID, m_eResult = EResult.k_EResultOK });
            foreach (string name in s_SetSinceStore)
            {
                SteamAPI.Enqueue(new UserAchievementStored_t { m_nGameID = GameID, m_rgchAchievementName = name });
            }
            s_SetSinceStore.Clear();
            return true;
        }

        // There are no stats besides achievements, so only bAchievementsToo changes anything.
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (bAchievementsToo)
            {
                s_Unlocked.Clear();
                s_SetSinceStore.Clear();
            }
            return true;
        }
    }

    // The usual Steamworks.NET helper: one persistent object that owns SteamAPI's lifetime.
    public class SteamManager : MonoBehaviour
    {
        protected static SteamManager s_instance;
        protected bool m_bInitialized;

        protected static SteamManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    // Awake normally sets s_instance during AddComponent; assigning covers a late Awake.
                    s_instance = new GameObject("SteamManager").AddComponent<SteamManager>();
                }
                return s_instance;
            }
        }

        public static bool Initialized => Instance.m_bInitialized;

        protected virtual void Awake()
        {
            if (s_instance != null && s_instance != this)
            {
                Destroy(gameObject);
                return;
            }
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            m_bInitialized = SteamAPI.Init();
        }

        protected virtual void Update()
        {
            if (m_bInitialized)
            {
                SteamAPI.RunCallbacks();
            }
        }

        protected virtual void OnDestroy()
        {
            if (s_instance != this)
            {
                return;
            }
            s_instance = null;
            if (m_bInitialized)
            {
                SteamAPI.Shutdown();
            }
        }
    }
}
