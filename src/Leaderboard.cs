/*
 * Builds leaderboard rows. LeaderboardInfo holds one entry's rank, name, score, Facebook id and
 * optional picture, built from AltaRex.LeaderboardData. Leaderboard copies that struct into a UI
 * row and writes it to its Text and RawImage fields. A row redraws when the entry's
 * onUserImageLoaded delegate is invoked, then detaches itself from it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[System.Serializable]
public struct LeaderboardInfo
{
		[SerializeField]
		private int m_index;
		public int index {
				get { return m_index; }
				set { m_index = value;}
		}

		[SerializeField]
		private Texture2D m_userTexture;
		public Texture2D userTexture {
				get { return m_userTexture; }
				set { m_userTexture = value; }
		}

		public Action onUserImageLoaded;

		[SerializeField]
		private string m_username;
		public string userName {
				get { return m_username; }
				set { m_username = value; }
		}

		[SerializeField]
		private int m_userScore;
		public int userScore {
				get { return m_userScore; }
				set { m_userScore = value; }
		}

		[SerializeField]
		private string m_facbookId;
		public string facebookId {
				get { return m_facbookId; }
				set { m_facbookId = value; }
		}

		/// <summary>
		/// Leaves the rank at zero; the overload taking p_index sets it.
		/// </summary>
		public LeaderboardInfo (AltaRex.LeaderboardData p_leaderboardData)
		{
				m_index = 0;
				m_userTexture = null;
				m_username = p_leaderboardData.m_name;
				// int.Parse throws if the score string is not a plain integer, so a malformed
				// entry fails here.
				m_userScore = int.Parse (p_leaderboardData.m_score);
				m_facbookId = p_leaderboardData.m_facebookId;
				onUserImageLoaded = null;
		}

		public LeaderboardInfo (int p_index, AltaRex.LeaderboardData p_leaderboardData)
		{
				m_userTexture = null;
				m_index = p_index;
				m_username = p_leaderboardData.m_name;
				m_userScore = int.Parse (p_leaderboardData.m_score);
				m_facbookId = p_leaderboardData.m_facebookId;
				onUserImageLoaded = null;
		}

		public static LeaderboardInfo defaultInfo {
				get {
						LeaderboardInfo defInfo = new LeaderboardInfo ();
						defInfo.m_index = 0;
						defInfo.m_userTexture = null;
						// Empty strings rather than null, so the labels render blank.
						defInfo.m_username = string.Empty;
						defInfo.m_userScore = 0;
						defInfo.m_facbookId = string.Empty;
						return defInfo;
				}
		}
}

public class Leaderboard : MonoBehaviour
{
		[SerializeField]
		private Text m_leaderboardIdx;
		[SerializeField]
		private RawImage m_leaderboardUserImage;
		[SerializeField]
		private Text m_leaderboardUserName;
		[SerializeField]
		private Text m_leaderboardUserScore;
	
		private LeaderboardInfo m_leaderboardInfo = LeaderboardInfo.defaultInfo;

		// Method
		public void initializedLeaderboard (LeaderboardInfo p_leaderboardInfo)
		{
				// Resetting first hides the picture, so setLeaderboardDirty shows it again only
				// when the new entry has a texture.
				reserLeaderboards ();
				setLeaderboardInfo (p_leaderboardInfo);
				setLeaderboardDirty ();
		}

		public void reserLeaderboards ()
		{
				m_leaderboardIdx.text = string.Empty;
				m_leaderboardUserImage.texture = null;
				m_leaderboardInfo = LeaderboardInfo.defaultInfo;
				m_leaderboardUserImage.gameObject.SetActive (false);
		}

		public void setLeaderboardInfo (LeaderboardInfo p_leaderboardInfo)
		{
				m_leaderboardInfo = p_leaderboardInfo;
				// LeaderboardInfo is a struct, so the handler is added to this component's own
				// copy, which getLeaderboardInfo then returns along with that subscription.
				m_leaderboardInfo.onUserImageLoaded += onUserImageLoaded;
				setLeaderboardDirty ();
		}

		public LeaderboardInfo getLeaderboardInfo ()
		{
				return m_leaderboardInfo;
		}

		private void setLeaderboardDirty ()
		{
				// Writes the plain number, so index 3 shows "3".
				m_leaderboardIdx.text = string.Format ("{0}", m_leaderboardInfo.index);

				// Profile picture.
				bool isUserPhotoValid = null != m_leaderboardInfo.userTexture;
				// The picture object stays hidden until a texture is present, so an entry without
				// a photo shows no empty frame.
				m_leaderboardUserImage.gameObject.SetActive (isUserPhotoValid);
				m_leaderboardUserImage.texture = m_leaderboardInfo.userTexture;
		
				m_leaderboardUserName.text = m_leaderboardInfo.userName;
				m_leaderboardUserScore.text = string.Format ("{0}", m_leaderboardInfo.userScore);
		}

		private void onUserImageLoaded ()
		{
				// Unsubscribes before redrawing, so one subscription yields exactly one refresh.
				m_leaderboardInfo.onUserImageLoaded -= onUserImageLoaded;
				setLeaderboardDirty ();
		}
}
