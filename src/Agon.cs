using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// Submits and fetches leaderboard scores through the agon service and keeps the last parsed global
/// and social lists.
/// </summary>
public class Agon : GaiaService
{
	private int m_globalRank;
	private int m_socialRank;

	private List<AltaRex.LeaderboardData> m_socialLeaderboards = new List<AltaRex.LeaderboardData>();
	private List<AltaRex.LeaderboardData> m_globalLeaderboards = new List<AltaRex.LeaderboardData>();


	public event Action<int /*PROFILE_TYPE*/, int /*ITERATOR*/, string /*FACEBOOK_ID*/, Texture2D /*PIC*/> OnProfileImageLoaded = delegate {};

	private static Agon s_instance = null;
	
	
	public void Awake()
	{
		// The first instance to wake becomes the shared one, and later instances never replace it.
		// getInstance returns null before any Awake.
		if(s_instance == null)
			s_instance = this;
	}
	
	public static Agon getInstance()
	{
		return s_instance;
	}

	/// <summary>
	/// Returns a list of leaderboard data from Global or Social leaderboard scope.
	/// </summary>
	/// <returns>The leaderboard list.</returns>
	/// <param name="p_scope">Global or Social.</param>
	public List<AltaRex.LeaderboardData> getLeaderboardList(AltaRex.LeaderboardScope p_scope)
	{
		// An unknown scope yields a new empty list. Known scopes return the stored list itself,
		// which the next parse clears and refills.
		List<AltaRex.LeaderboardData> list = new List<AltaRex.LeaderboardData>();

		switch(p_scope)
		{
			case AltaRex.LeaderboardScope.GLOBAL:
				list = m_globalLeaderboards;
				break;
			case AltaRex.LeaderboardScope.SOCIAL:
				list = m_socialLeaderboards;
				break;
		}                           

		return list;
	}

	/// <summary>
	/// Gets or sets the rank of the user in the global scoreboard.
	/// </summary>
	/// <value>The global rank.</value>
	public int globalRank
	{
		set
		{
			m_globalRank = value;
		}
		get
		{
			return m_globalRank;
		}
	}

	/// <summary>
	/// Gets or sets the rank of the user in the social scoreboard.
	/// </summary>
	/// <value>The social rank.</value>
	public int socialRank
	{
		set
		{
			m_socialRank = value;
		}
		get
		{
			return m_socialRank;
		}
	}

	/// <summary>
	/// Submits the user's score to the backend server. Resulting data will be under the Global leaderboard scope.
	/// </summary>
	/// <param name="p_score">The user's score</param>
	/// <param name="p_leaderboardId">The leaderboard id.</param>
	/// <param name="p_useHighScore">States if the backend will check the score of this user and consider new submit. 1 for checking, 0 for overwriting</param>
	public void submitScore(float p_score, string p_leaderboardId, int p_useHighScore)
	{
		GaiaParam param = new GaiaParam();
		param.service = "agon";
		param.request = "0";
		// Flags are pipe-joined as score|id|useHighScore, and p_score is formatted with the
		// current culture.
		param.flags = p_score + "|" + p_leaderboardId + "|" + p_useHighScore;
		param.sessionKey = Gaia.sessionKey;
		
		// ProcessAsyncResult parses only the ids "42" and "41", so "39" gets no parsing there.
		StartCoroutine(DoHttpRequestAsync(param, "39", this));
	}

	/// <summary>
	/// Requests the global scores.
	/// </summary>
	/// <param name="p_leaderboardId">The leaderboard id.</param>
	/// <param name="p_leaderboardCount">The number of leaderboards to be retrieved. For example, if this is 10, this function will retrieve the top 10 scores.</param>
	/// <param name="p_isUserIncluded">States whether to include the data of the user requesting the leaderboard scores. 1 to include, 0 for none.</param>
	/// <param name="p_sortingOrder">The sorting order of the leaderboard result. 1 for ascending order, 0 for descending order.</param>
	public void requestGlobalScores(string p_leaderboardId, int p_leaderboardCount, int p_isUserIncluded, int p_sortingOrder)
	{
		GaiaParam param = new GaiaParam();
		param.service = "agon";
		param.request = "1";
		param.flags = p_leaderboardId + "|" + p_leaderboardCount + "|" + p_isUserIncluded + "|" + p_sortingOrder;
		param.sessionKey = Gaia.sessionKey;
		
		StartCoroutine(DoHttpRequestAsync(param, "42", this));
	}

	/// <summary>
	/// Requests the social scores.
	/// </summary>
	/// <param name="p_leaderboardId">The leaderboard id.</param>
	/// <param name="p_leaderboardCount">The number of leaderboards to be retrieved. For example, if this is 10, this function will retrieve the top 10 scores.</param>
	/// <param name="p_isUserIncluded">States whether to include the data of the user requesting the leaderboard scores. 1 to include, 0 for none.</param>
	/// <param name="p_sortingOrder">The sorting order of the leaderboard result. 1 for ascending order, 0 for descending order.</param>
	public void requestSocialScores(string p_leaderboardId, int p_leaderboardCount, int p_isUserIncluded, int p_sortingOrder)
	{
		GaiaParam param = new GaiaParam();
		param.service = "agon";
		param.request = "2";
		param.flags = p_leaderboardId + "|" + p_leaderboardCount + "|" + p_isUserIncluded + "|" + p_sortingOrder;
		param.sessionKey = Gaia.sessionKey;

		StartCoroutine(DoHttpRequestAsync(param, "41", this));
	}

	// Sets the response of the async result to its proper function.
	public override void ProcessAsyncResult(string p_requestID, string p_result)
	{
		// Check if response is valid.
		if(ErrorHandler.isResponseValid(p_result))
		{
			// Determine type of leaderboard based on the response function.
			if("42" == p_requestID)
			{
				parseGlobalScores(p_result);
			}

			if("41" == p_requestID)
			{
				parseSocialScores(p_result);
			}
		}

		// Runs for every reply, valid or not, and after parsing, so the lists are already
		// refreshed when the callback fires.
		CallResponseCallback(p_requestID, p_result);
	}

	/// <summary>
	/// Parsers the global scores.
	/// 
	/// Parses the global leaderboard XML result for score, name, and picture. Then calls the corresponding DownloadManager to load the user's profile image.
	/// </summary>
	/// <param name="p_xml">The XML result from the backend.</param>
	private void parseGlobalScores(string p_xml)
	{
		// Clears the global leaderboard list for new refreshed data.
		clearLeaderboards(AltaRex.LeaderboardScope.GLOBAL);

		// Used for tagging a DownloadManager to a LeaderboardItem, this iterator is updated in DownloadManager.
		int itr = 0;

		// Begin parsing XML.
		using (XmlReader reader = XmlReader.Create (new StringReader (p_xml))) 
		{
			//Begin reading
			bool fRead = reader.Read ();
			// Jumps to the scores element first. The social parse has no such step and finds it
			// through the loop instead.
			reader.ReadToFollowing ("scores");

			while(fRead)
			{
				if(reader.Name == "scores" && reader.IsStartElement()) // Only parse  <SCORES RANK="#"></SCORES>
				{
					//Move to the first attribute of <SCORES RANK="#"></SCORES>
					reader.MoveToFirstAttribute();
					
					//Record "RANK" value and then cast to int. 
					string rank = reader.Value;
					// int.Parse throws on a rank that is not an integer, which aborts the rest of
					// the parse.
					globalRank = int.Parse(rank);
					
					reader.ReadToFollowing("score");
				}
				// Cues parsing from the data
				else if(reader.Name == "score" && reader.IsStartElement()) // Only parse <SCORE NAME="NAME" SCORE="SCORE" PICTURE="LINK"></SCORE>
				{
					// Move to first attribute
					reader.MoveToFirstAttribute();

					// Get the attributes
					string name = reader.Value;
					// Attributes are taken by position, not by name, in the order name, score,
					// picture.
					reader.MoveToNextAttribute();

					string score = reader.Value;
					reader.MoveToNextAttribute();

					string link = reader.Value;

					// Create the leaderboard data base on the values stored.
					AltaRex.LeaderboardData data = setLeaderboardData(name, score, link);

					// Loads the user's facebook picture from the link provided
					DownloadManager loadPicGlobal = new DownloadManager();
					// Type 0 marks global. itr equals this entry's index in the list, so the image
					// can be matched to it. The third attribute is placed into a Graph picture URL
					// as the user id.
					loadPicGlobal.LoadProfileImage (0, itr, link);
					loadPicGlobal.OnProfileImageLoaded += onImageLoaded;

					// Add the resulting leaderboard data to the list for scalability
					addLeaderboardInfo(AltaRex.LeaderboardScope.GLOBAL, data);

					// Continue for other results if any.
					itr++;
				}
				else
				{
					// Push to next element;
					fRead = reader.Read();
				}
			}
		}
	}

	/// <summary>
	/// Clears all leaderboards. Use before logging out.
	/// </summary>
	public void clearAllLeaderboards()
	{
		clearLeaderboards(AltaRex.LeaderboardScope.SOCIAL);
		clearLeaderboards(AltaRex.LeaderboardScope.GLOBAL);
	}

	/// <summary>
	/// Parsers the social scores.
	/// 
	/// Parses the social leaderboard XML result for their name, score, and facebook picture link. 
	/// Then calls the corresponding DownloadManager to load the user's profile image.
	/// </summary>
	/// <param name="p_xml">The XML result from the backend.</param>
	private void parseSocialScores(string p_xml)
	{
		// Clears the list for refreshing new data.
		clearLeaderboards (AltaRex.LeaderboardScope.SOCIAL);

		// Used for iterating the data for tagging with DownloadManager
		int itr = 0;

		using (XmlReader reader = XmlReader.Create (new StringReader (p_xml))) 
		{
			//Begin reading
			bool fRead = reader.Read();

			while(fRead)
			{
				if(reader.Name == "scores" && reader.IsStartElement()) // Only parse  <SCORES RANK="#"></SCORES>
				{
					//Move to the first attribute of <SCORES RANK="#"></SCORES>
					reader.MoveToFirstAttribute();
					
					//Record "RANK" value and then cast to int. 
					string rank = reader.Value;
					socialRank = int.Parse(rank);
					
					reader.ReadToFollowing("score");
				}
			
				// This is a plain if rather than else-if, so after the jump to score the same pass
				// handles the first score element.
				if(reader.Name == "score" && reader.IsStartElement()) // Only parse <SCORE NAME="NAME" SCORE="SCORE"></SCORE>
				{
					// Move to the first attribute
					reader.MoveToFirstAttribute();

					// Store name and score
					string name = reader.Value;
					reader.MoveToNextAttribute();

					string score = reader.Value;

					// Since the backend request new data called me/friends, we only need to read one more say to the name
					reader.ReadToFollowing("first_name");
					// The picture is taken from the first picture element after first_name, and
					// its text must be a URL.
					reader.ReadToFollowing("picture");

					// This also moves the reader past the element, so the loop continues from the
					// next node without calling Read.
					string content = reader.ReadElementContentAsString();

					string facebookLink = getFacebookId(content);

					// Stored the values to a LeaderboardData
					AltaRex.LeaderboardData data = setLeaderboardData(name, score, facebookLink);

					// Initialize the DownloadManager class for tagging. DownloadManager will callback after finished loading the picture.
					DownloadManager loadPicSocial = new DownloadManager();
					// Type 1 marks social, and itr equals this entry's list index.
					loadPicSocial.LoadProfileImage (1, itr, facebookLink);
					loadPicSocial.OnProfileImageLoaded += onImageLoaded;
					addLeaderboardInfo(AltaRex.LeaderboardScope.SOCIAL, data);

					// continue
					itr++;
				}
				else
				{
					// Push to next element;
					fRead = reader.Read();
				}
			}
		}
	}

	// Creates a LeaderboardData based on the values given.
	private AltaRex.LeaderboardData setLeaderboardData(string p_name, string p_score, string p_facebookId)
	{
		// For global entries m_facebookId holds the raw third attribute. For social entries it
		// holds the id cut from the picture URL.
		AltaRex.LeaderboardData data = new AltaRex.LeaderboardData();

		data.m_name = p_name;
		data.m_score = p_score;
		data.m_facebookId = p_facebookId;

		return data;
	}

	// Parses the facebook link and stores the ID 
	private string getFacebookId(string p_facebookLink)
	{
		string[] splitsLink = p_facebookLink.Split(new string[] { "/" }, StringSplitOptions.None);
		return splitsLink[3];
	}

	// Adds the leaderboard data to a specific scope list.
	private void addLeaderboardInfo(AltaRex.LeaderboardScope p_scope, AltaRex.LeaderboardData p_leaderboardData)
	{
		switch(p_scope)
		{
			case AltaRex.LeaderboardScope.GLOBAL:
				m_globalLeaderboards.Add(p_leaderboardData);
				break;
			case AltaRex.LeaderboardScope.SOCIAL:
				m_socialLeaderboards.Add(p_leaderboardData);
				break;
		}
	}

	// Clears the specific leaderboard scope list.
	private void clearLeaderboards(AltaRex.LeaderboardScope p_scope)
	{
		switch(p_scope)
		{
			case AltaRex.LeaderboardScope.GLOBAL:
				m_globalLeaderboards.Clear();
				break;
			case AltaRex.LeaderboardScope.SOCIAL:
				m_socialLeaderboards.Clear();
				break;
		}
	}

	// Profile image has been loaded by DownloadManager. This function callsback this event OnProfileImageLoaded which LeaderboardUI handles.
	private void onImageLoaded(int type, int p_itr, string p_facebookId, Texture2D p_pic)
	{
		// Forwards the DownloadManager arguments unchanged to Agon's own subscribers.
		OnProfileImageLoaded.Invoke(type, p_itr, p_facebookId, p_pic);
	}

}
