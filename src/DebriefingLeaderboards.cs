/*
 * Drives a two-tab leaderboard panel, social and global, on top of PluginManager score requests.
 * requestLeaderboards stores an optional callback and asks for the social board; the global board
 * is requested only when its tab is shown. Each completion handler unsubscribes itself, copies the
 * returned entries into MainGameManager's shared social or global list with 1-based ranks, and
 * tells the matching view to redraw from that list. Profile images arrive later through Gaia
 * events and are patched into the same lists by position. Start wires the tab buttons and image
 * events, and OnDestroy removes the Gaia and PluginManager subscriptions the panel adds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebriefingLeaderboards : MonoBehaviour {

	#region variables

    /// <summary>
    /// View that draws the social list held in MainGameManager.leaderboardSocialInfo.
    /// </summary>
    [SerializeField]
    [Header("Leaderboards")]
    private FBLeaderboards m_fbLeaderboards;

    [SerializeField]
    private GlobalLeaderboards m_globalLeaderboards;

    /// <summary>
    /// Login panel; only showConnectToFacebook shows it, and either tab switch hides it again.
    /// </summary>
    [SerializeField]
    private GameObject m_fbLogin;

    [Header("UI")]
    [SerializeField]
    private Button m_fbLeadButton;

    [SerializeField]
    private Button m_globalLeadButton;

    [Header("Global")]
    [SerializeField]
    private LeaderboardInfo[] m_leaderboardInfoArray;

    /// <summary>
    /// Invoked after social results are stored; global results never call it.
    /// </summary>
    private Action m_onRequestLeaderboardsCompleted;

    private bool m_globalRequestComplete;
    #endregion

    /// <summary>
    /// Replaces any earlier callback, even with null, so only the latest caller is told when the
    /// social results arrive.
    /// </summary>
    public void requestLeaderboards(Action p_requestCallback = null) {

        m_onRequestLeaderboardsCompleted = p_requestCallback;
        requestSocialLeaderboads();
    }

    /// <summary>
    /// Blanks both views but leaves MainGameManager's lists untouched, so a later setDirty redraws
    /// the stored entries.
    /// </summary>
    public void clearLeaderboards() {

        m_fbLeaderboards.clear();
        m_globalLeaderboards.clear();
    }

    /// <summary>
    /// Brings back both tab buttons hidden by showConnectToFacebook and opens on the social tab.
    /// </summary>
    public void enableLeaderboards() {

        m_fbLeadButton.gameObject.SetActive(true);
        m_globalLeadButton.gameObject.SetActive(true);
        showFbLeaderboards();
    }

    /// <summary>
    /// Sends a fresh global request on every tab press, then redraws at once from whatever global
    /// list is already stored; the completion handler redraws again when the reply lands.
    /// </summary>
    public void showGlobalLeaderBoards() {

        requestGlobalLeaderboads();

        m_fbLeaderboards.setActive(false);
        m_globalLeaderboards.setActive(true);

        m_fbLogin.SetActive(false);

        m_globalLeaderboards.GetComponent<GlobalLeaderboards>().setDirty();
    }

    public void showFbLeaderboards() {

        m_fbLeaderboards.setActive(true);
        m_globalLeaderboards.setActive(false);

        m_fbLogin.SetActive(false);

        m_fbLeaderboards.GetComponent<FBLeaderboards>().setDirty();
    }

    /// <summary>
    /// Hides both lists and both tab buttons so only the login panel is visible; enableLeaderboards
    /// reverses this.
    /// </summary>
    public void showConnectToFacebook() {

        m_fbLeaderboards.setActive(false);
        m_globalLeaderboards.setActive(false);
        m_fbLeadButton.gameObject.SetActive(false);
        m_globalLeadButton.gameObject.SetActive(false);
        m_fbLogin.SetActive(true);
    }

    void Start() {

        // Both image events share one handler, which branches on the scope value it receives.
        Gaia.OnSocialLeaderboardsImageLoaded += onLeaderboardImageLoaded;
        Gaia.OnGlobalLeaderboardsImageLoaded += onLeaderboardImageLoaded;

        m_fbLeadButton.onClick.AddListener(() => {
            showFbLeaderboards();
        }
            );

        m_globalLeadButton.onClick.AddListener(() => {
            showGlobalLeaderBoards();
        }
            );

        // Sized to the number of entries requested per board.
        m_leaderboardInfoArray = new LeaderboardInfo[MAX_PLAYER_SCORE];
    }

    void OnDestroy() {

        Gaia.OnSocialLeaderboardsImageLoaded -= onLeaderboardImageLoaded;
        Gaia.OnGlobalLeaderboardsImageLoaded -= onLeaderboardImageLoaded;
        PluginManager.s_onGaiaRequestLeaderboardComplete -= onRequestLeaderboardGlobalComplete;
        PluginManager.s_onGaiaRequestSocialLeaderboardComplete -= onRequestLeaderboardSocialComplete;
    }

    private void requestGlobalLeaderboads() {
        // The handler is held once however many requests wait, and removes itself once it has run;
        // OnDestroy removes it if still waiting when the panel goes.
        PluginManager.s_onGaiaRequestLeaderboardComplete -= onRequestLeaderboardGlobalComplete;
        PluginManager.s_onGaiaRequestLeaderboardComplete += onRequestLeaderboardGlobalComplete;
        // Asks for MAX_PLAYER_SCORE (3) entries of the GAIA_LABEL_LEADER_EN board at global scope;
        // the reply arrives through the event subscribed just above.
        Singleton<PluginManager>.instance.gaiaRequestLeaderboardScores(AltaRex.LeaderboardScope.GLOBAL, GAIA_LABEL_LEADER_EN, MAX_PLAYER_SCORE, true, 1);
    }

    private void requestSocialLeaderboads() {
        // Same remove-then-add as the global request, so repeated requests never stack a second
        // copy of the handler.
        PluginManager.s_onGaiaRequestSocialLeaderboardComplete -= onRequestLeaderboardSocialComplete;
        PluginManager.s_onGaiaRequestSocialLeaderboardComplete += onRequestLeaderboardSocialComplete;
        Singleton<PluginManager>.instance.gaiaRequestLeaderboardScores(AltaRex.LeaderboardScope.SOCIAL, GAIA_LABEL_LEADER_EN, MAX_PLAYER_SCORE, true, 1);
    }

    private void onRequestLeaderboardGlobalComplete(List<AltaRex.LeaderboardData> p_leaderboardDataList) {
        PluginManager.s_onGaiaRequestLeaderboardComplete -= onRequestLeaderboardGlobalComplete;

        List<AltaRex.LeaderboardData> _leaderboardDataList = new List<AltaRex.LeaderboardData>(p_leaderboardDataList);

        // Cleared before refilling so a shorter reply leaves no stale rows; a reply of 3 entries
        // becomes ranks 1, 2 and 3 at indices 0 to 2.
        MainGameManager.getInstance().leaderboardGlobalInfo.Clear();
        for (int i = 0; i < _leaderboardDataList.Count; ++i) {
            MainGameManager.getInstance().leaderboardGlobalInfo.Add(new LeaderboardInfo(i + 1, _leaderboardDataList[i]));
        }

        m_globalLeaderboards.GetComponent<GlobalLeaderboards>().setDirty();
    }

    private void onRequestLeaderboardSocialComplete(List<AltaRex.LeaderboardData> p_leaderboardDataList) {
        PluginManager.s_onGaiaRequestSocialLeaderboardComplete -= onRequestLeaderboardSocialComplete;
        List<AltaRex.LeaderboardData> _leaderboardDataList = new List<AltaRex.LeaderboardData>(p_leaderboardDataList);

        MainGameManager.getInstance().leaderboardSocialInfo.Clear();
        for (int i = 0; i < _leaderboardDataList.Count; ++i) {
            MainGameManager.getInstance().leaderboardSocialInfo.Add(new LeaderboardInfo(i + 1, _leaderboardDataList[i]));
        }

        m_fbLeaderboards.GetComponent<FBLeaderboards>().setDirty();

        // Only the social reply notifies the requestLeaderboards caller.
        if (m_onRequestLeaderboardsCompleted != null) {
            m_onRequestLeaderboardsCompleted();
        }
    }

    /// <summary>
    /// p_itr is used directly as the list index, so it must equal the entry's position in the
    /// stored list (rank minus one); an image that arrives while the list is empty is dropped.
    /// </summary>
    public void onLeaderboardImageLoaded(int p_type, int p_itr, string p_facebookId, Texture2D p_texture) {

        int _index = p_itr;

        if (p_type == (int)AltaRex.LeaderboardScope.SOCIAL) { //Add if Social
            if (MainGameManager.getInstance().leaderboardSocialInfo.Count <= 0) { //Make sure that leaderboard data is exists
                return;
            }

            LeaderboardInfo _info = MainGameManager.getInstance().leaderboardSocialInfo[_index];
            _info.userTexture = p_texture;
            // The updated entry is put back at the same index, keeping order and ranks, so the
            // view reads the texture from the list on redraw.
            MainGameManager.getInstance().leaderboardSocialInfo.RemoveAt(_index);
            MainGameManager.getInstance().leaderboardSocialInfo.Insert(_index, _info);
            m_fbLeaderboards.setDirty();
        }
        else {//Else Add Global

            if (MainGameManager.getInstance().leaderboardGlobalInfo.Count <= 0) { //Make sure that leaderboard data is exists
                return;
            }

            LeaderboardInfo _info = MainGameManager.getInstance().leaderboardGlobalInfo.ToArray()[_index];
            _info.userTexture = p_texture;
            MainGameManager.getInstance().leaderboardGlobalInfo.RemoveAt(_index);
            MainGameManager.getInstance().leaderboardGlobalInfo.Insert(_index, _info);
            m_globalLeaderboards.setDirty();
        }
    }

    /// <summary>
    /// Board label sent with both the social and the global request.
    /// </summary>
    private const string GAIA_LABEL_LEADER_EN = "DD_LEADERBOARDS_1";
    /// <summary>
    /// Entries requested per board, and the length of m_leaderboardInfoArray.
    /// </summary>
    private const int MAX_PLAYER_SCORE = 3;
}
