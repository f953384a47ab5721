/*
 * Fills a fixed row of score texts and profile pictures for the social leaderboard from
 * MainGameManager.leaderboardSocialInfo. setDirty redraws slot i from entry i, clear resets every
 * slot to "--" with no picture, and setActive shows or hides the slots; DebriefingLeaderboards
 * calls these as data, images and tab changes arrive.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class FBLeaderboards : MonoBehaviour {

    #region variables
    [SerializeField]
    private Image[] m_userProfilePics;

    [SerializeField]
    private Text[] m_userProfileScores;
    #endregion

    void Start() {

        clear();
    }

    /// <summary>
    /// Walks the picture array and toggles the score at the same index, so the score array must be
    /// at least as long.
    /// </summary>
    public void setActive(bool p_flag) {

        for (int i = 0; i < m_userProfilePics.Length; ++i) {

            m_userProfilePics[i].gameObject.SetActive(p_flag);
            m_userProfileScores[i].gameObject.SetActive(p_flag);
        }
    }

    /// <summary>
    /// Entry i goes to slot i, so there must be at least as many slots as entries; an entry without
    /// a texture keeps whatever sprite its slot already had.
    /// </summary>
    public void setDirty() {

        //Socials
        for (int i = 0; i < MainGameManager.getInstance().leaderboardSocialInfo.Count; ++i) {
            LeaderboardInfo _info = new LeaderboardInfo();
            _info = MainGameManager.getInstance().leaderboardSocialInfo.ToArray()[i];

            string user = _info.userScore.ToString();
            Texture2D _userTexture = _info.userTexture;

            //Handle User
            if (user != string.Empty) {

                m_userProfileScores[i].text = user;
            }
            else {
                m_userProfileScores[i].text = "--";
            }

            //Handle Profile
            if (_info.userTexture != null) {
                Rect _rect = new Rect(0, 0, _info.userTexture.width, _info.userTexture.height);
                // The sprite spans the whole texture with its pivot at the bottom-left corner
                // (0,0).
                m_userProfilePics[i].sprite = Sprite.Create(_info.userTexture, _rect, new Vector2(0, 0));
            }
        }
    }

    /// <summary>
    /// Called from Start, so every slot starts blank until data arrives.
    /// </summary>
    public void clear() {
        for (int i = 0; i < m_userProfileScores.Length; ++i) {
            m_userProfileScores[i].text = "--";
        }

        for (int i = 0; i < m_userProfilePics.Length; ++i) {
            m_userProfilePics[i].sprite = null; //Clear Profile Pic
        }
    }
}
