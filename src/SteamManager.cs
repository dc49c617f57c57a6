using System;
using System.Text;
using System.Collections;
using UnityEngine;
using Steamworks;

class SteamManager : MonoBehaviour
{
    // Basic Steamworks Environment Variables

    public enum NameAchievements
    {
        ACH_COMPLETIONIST,
        ACH_PRISONERS,
        ACH_THEESCAPE,
        ACH_LEEKTOWN,
        ACH_FREEDOM,
        ACH_SENSEI,
        ACH_FORGEROAD,
        ACH_INHELL,
        ACH_BURNBURNBURN,
        ACH_RUN,
        ACH_KYURINAGASARMY,
        ACH_APRENTTICE,
        ACH_MASTER,
        ACH_WISEMAN,
        ACH_VENERABLE,
        ACH_PACIFIST,

        ACH_FEAROFTHESOLDIER,
        ACH_FEAROFTHEARCHER,
        ACH_FEAROFTHEARMORED,
        ACH_FEAROFTHENINJA,
        ACH_FEAROFTHEMONSTER,
        ACH_LIBERATOR,
        ACH_AVENGER,
        ACH_TOUCHED,
        ACH_IMTOOFASTFORYOU,
        ACH_IMAPRO,
        ACH_KILLER,
        ACH_UNTOUCHABLE,
        ACH_INMORTAL,

        ACH_NIGHTMAREOFTHESOLDIER,
        ACH_NIGHTMAREOFTHEARCHER,
        ACH_NIGHTMAREOFTHEARMORED,
        ACH_NIGHTMAREOFTHENINJA,
        ACH_NIGHTMAREOFTHEMONSTER,

        ACH_BROSTOTHEEND
    }

    /// <summary>
    /// These names are also the Steam stat API names, read and written as integers.
    /// </summary>
    public enum NameStats
    {
        STAT_SOLIDERKILLED,
        STAT_ARCHERKILLED,
        STAT_ARMOREDKILLED,
        STAT_NINJAKILLED,
        STAT_MONSTERKILLED,
        STAT_ENEMIESKILLED,
        STAT_OBJECTSTOUCHED,
    }

    /// <summary>
    /// These names must match the leaderboard names on Steam; FindLeaderboard is looked up by
    /// ToString().
    /// </summary>
    public enum NameLeaderboards
    {
        LEAD_SOLIDERKILLED,
        LEAD_ARCHERKILLED,
        LEAD_ARMOREDKILLED,
        LEAD_NINJAKILLED,
        LEAD_MONSTERKILLED,
        LEAD_ENEMIESKILLED
    }

    private static SteamManager s_instance;
    private static SteamManager Instance
    {
        get
        {
            // Reading Instance when there is no instance creates a new SteamManager object, whose
            // Awake then runs initialisation.
            return s_instance ?? new GameObject("SteamManager").AddComponent<SteamManager>();
        }
    }

    public static bool Initialized
    {
        get
        {
            return Instance.m_bInitialized;
        }
    }

    private bool m_bInitialized = false;

    private SteamAPIWarningMessageHook_t m_SteamAPIWarningMessageHook;

    private SteamLeaderboard_t m_SteamLeaderboard;
    private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
    private CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;
    /// <summary>
    /// scoreToSubmit is shared between UploadLeaderboardScore and the find callback; the
    /// uploadingData flag keeps a second upload from overwriting it mid-flight.
    /// </summary>
    int scoreToSubmit;
    /// <summary>
    /// True from the start of a lookup until the upload result arrives. While set, further upload
    /// requests are dropped rather than queued.
    /// </summary>
    private bool uploadingData = false;

    private static void SteamAPIDebugTextHook(int nSeverity, System.Text.StringBuilder pchDebugText)
    {
        Debug.LogWarning(pchDebugText);
    }

    void Awake()
    {
        // Only one instance of SteamManager at a time!
        if (s_instance != null)
        {
            // A second manager destroys itself so only one set of Steam callbacks and one Shutdown
            // exist.
            Destroy(gameObject);
            return;
        }
        s_instance = this;

        DontDestroyOnLoad(gameObject);

        if (!Packsize.Test())
        {
            Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
        }

        if (!DllCheck.Test())
        {
            Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
        }


        try
        {
            // If Steam is not running or the game wasn't started through Steam, SteamAPI_RestartAppIfNecessary starts the 
            // Steam client and also launches this game again if the User owns it. This can act as a rudimentary form of DRM.

            // Once you get a Steam AppID assigned by Valve, you need to replace AppId_t.Invalid with it and
            // remove steam_appid.txt from the game depot. eg: "(AppId_t)480" or "new AppId_t(480)".
            // See the Valve documentation for more information: https://partner.steamgames.com/documentation/dlls#10
            if (SteamAPI.RestartAppIfNecessary(AppId_t.Invalid))
            {
                Application.Quit();
                return;
            }
        }
        catch (System.DllNotFoundException e)
        { // We catch this exception here, as it will be the first occurrence of it.
            Debug.LogError("[Steamworks.NET] Could not load [lib]steam_api.dll/so/dylib. It's likely not in the correct location. Refer to the README for more details.\n" + e, this);

            Application.Quit();
            return;
        }

        // Initializes the Steamworks API.
        // If this returns false then this indicates one of the following conditions:
        // [*] The Steam client isn't running. A running Steam client is required to provide implementations of the various Steamworks interfaces.
        // [*] The Steam client couldn't determine the App ID of game. If you're running your application from the executable or debugger directly then you must have a [code-inline]steam_appid.txt[/code-inline] in your game directory next to the executable, with your app ID in it and nothing else. Steam will look for this file in the current working directory. If you are running your executable from a different directory you may need to relocate the [code-inline]steam_appid.txt[/code-inline] file.
        // [*] Your application is not running under the same OS user context as the Steam client, such as a different user or administration access level.
        // [*] Ensure that you own a license for the App ID on the currently active Steam account. Your game must show up in your Steam library.
        // [*] Your App ID is not completely set up, i.e. in Release State: Unavailable, or it's missing default packages.
        // Valve's documentation for this is located here:
        // https://partner.steamgames.com/documentation/bootstrap_error
        m_bInitialized = SteamAPI.Init();
        if (!m_bInitialized)
        {
            Debug.LogError("[Steamworks.NET] SteamAPI_Init() failed. Refer to Valve's documentation or the comment above this line for more information.", this);

            return;
        }

        InitializeAchStats();
    }

    // OnEnable is called just after the object is enabled.
    // This happens when an object is created, and when a scene is loaded.
    void OnEnable()
    {
        // Restores the static reference when the object is re-enabled after it was cleared.
        if (s_instance == null)
        {
            s_instance = this;
        }

        if (!m_bInitialized)
            return;

        // Set up our callback to receive warning messages from Steam.
        // You must launch with "-debug_steamapi" in the launch args to receive warnings.
        if (m_SteamAPIWarningMessageHook == null)
        {
            // Set up our callback to recieve warning messages from Steam.
            m_SteamAPIWarningMessageHook = new SteamAPIWarningMessageHook_t(SteamAPIDebugTextHook);
            SteamClient.SetWarningMessageHook(m_SteamAPIWarningMessageHook);
        }

    }

    // OnApplicationQuit gets called too early to shutdown the SteamAPI.
    // Because the SteamManager should be persistent and never disabled or destroyed we can shutdown the SteamAPI here.
    // Thus it is not recommended to perform any Steamworks work in other OnDestroy functions as the order of execution can not be garenteed upon Shutdown. Prefer OnDisable().
    void OnDestroy()
    {
        if (s_instance != this)
            return;

        s_instance = null;

        if (!m_bInitialized)
            return;

        // Shutdown runs only from the instance that initialised Steam.
        SteamAPI.Shutdown();
    }

    void Update()
    {
        if (!m_bInitialized)
            return;

        // Run Steam client callbacks
        SteamAPI.RunCallbacks();
    }

    void InitializeAchStats() 
    {
        SteamUserStats.RequestCurrentStats();

        // Call results must be created before any upload is started, since UploadLeaderboardScore
        // sets them.
        LeaderboardFindResult = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFindResult);
        LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);

        StartCoroutine(UpdateLeads());

        uploadingData = false;

        Debug.LogError("STEAM INITIALIZED");
    }

    public static void ClearAllAchsStats() 
    {
        SteamUserStats.ResetAllStats(true);
        SteamUserStats.RequestCurrentStats();
        Debug.LogError("[DEBUG] ClearAllAchsStats");
    }

    public static void UnlockAchievement(NameAchievements na)
    {
        SteamUserStats.SetAchievement(na.ToString());
        SteamUserStats.StoreStats();

        Debug.LogError(na.ToString());
    }

    /// <summary>
    /// Adds score to the current stored value, so calls accumulate. With a stored 7 and the default
    /// score of 1, the stat becomes 8.
    /// </summary>
    public static void SetStat(NameStats ns, int score = 1) 
    {
        int result;
        SteamUserStats.GetStat(ns.ToString(), out result);
        result += score;
        SteamUserStats.SetStat(ns.ToString(), result);
        SteamUserStats.StoreStats();

        Debug.LogError(ns.ToString() + " +" + score + " " + result);
    }

    /// <summary>
    /// Uses s_instance directly, so calling this before a SteamManager exists throws.
    /// </summary>
    public static void UploadLeaderboardScore(NameLeaderboards nl, NameStats ns) 
    {

        if (!s_instance.uploadingData) 
        {
            s_instance.uploadingData = true;
            SteamUserStats.GetStat(ns.ToString(), out s_instance.scoreToSubmit);

            //No subir en 0, controlar aquí, para no tener que controlar en todos los punto en los que subo lead.
            if (s_instance.scoreToSubmit == 0) 
            {
                s_instance.uploadingData = false;
            }
            else 
            {
                SteamAPICall_t handle = SteamUserStats.FindLeaderboard(nl.ToString());
                s_instance.LeaderboardFindResult.Set(handle);
            }
        }
    }

    void OnLeaderboardFindResult(LeaderboardFindResult_t pCallback, bool bIOFailure)
    {
		// If the lookup fails or the leaderboard is not found, nothing is uploaded and the next
		// upload may start.
		if (!bIOFailure && pCallback.m_bLeaderboardFound != 0)
        {
            m_SteamLeaderboard = pCallback.m_hSteamLeaderboard;
            // KeepBest means a lower stat value never replaces a higher score already on the
            // board.
            SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(m_SteamLeaderboard, ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, scoreToSubmit, null, 0);
            LeaderboardScoreUploaded.Set(handle);
        }
        else
        {
            uploadingData = false;
        }
    }

    void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t pCallback, bool bIOFailure)
    {
        if (pCallback.m_bSuccess == 0)
        {
            Debug.LogError("Error submitting score");
        }

        uploadingData = false;
    }

    /// <summary>
    /// Uploads one board every 10 seconds, so each board refreshes once a minute. A turn that falls
    /// while a previous upload is still pending is skipped.
    /// </summary>
    IEnumerator UpdateLeads() 
    {
        while (true) {

            UploadLeaderboardScore(NameLeaderboards.LEAD_SOLIDERKILLED, NameStats.STAT_SOLIDERKILLED);
            yield return new WaitForSeconds(10);
            UploadLeaderboardScore(NameLeaderboards.LEAD_ARCHERKILLED, NameStats.STAT_ARCHERKILLED);
            yield return new WaitForSeconds(10);
            UploadLeaderboardScore(NameLeaderboards.LEAD_ARMOREDKILLED, NameStats.STAT_ARMOREDKILLED);
            yield return new WaitForSeconds(10);
            UploadLeaderboardScore(NameLeaderboards.LEAD_NINJAKILLED, NameStats.STAT_NINJAKILLED);
            yield return new WaitForSeconds(10);
            UploadLeaderboardScore(NameLeaderboards.LEAD_MONSTERKILLED, NameStats.STAT_MONSTERKILLED);
            yield return new WaitForSeconds(10);
            UploadLeaderboardScore(NameLeaderboards.LEAD_ENEMIESKILLED, NameStats.STAT_ENEMIESKILLED);
            yield return new WaitForSeconds(10);
        }
    }

    /// <summary>
    /// Only the first call can start an upload; the rest see uploadingData set and return.
    /// </summary>
    void UpdateLeadsNow()
    {

        UploadLeaderboardScore(NameLeaderboards.LEAD_SOLIDERKILLED, NameStats.STAT_SOLIDERKILLED);
        UploadLeaderboardScore(NameLeaderboards.LEAD_ARCHERKILLED, NameStats.STAT_ARCHERKILLED);
        UploadLeaderboardScore(NameLeaderboards.LEAD_ARMOREDKILLED, NameStats.STAT_ARMOREDKILLED);
        UploadLeaderboardScore(NameLeaderboards.LEAD_NINJAKILLED, NameStats.STAT_NINJAKILLED);
        UploadLeaderboardScore(NameLeaderboards.LEAD_MONSTERKILLED, NameStats.STAT_MONSTERKILLED);
        UploadLeaderboardScore(NameLeaderboards.LEAD_ENEMIESKILLED, NameStats.STAT_ENEMIESKILLED);
    }

}
