/*
 * Fetches the player's invitable friends from the Gaia server, parses the XML reply into a cached
 * list, and starts a profile picture download for each friend. Each loaded image is raised again
 * through this class's own event. requestFriendInvitables starts the request as a coroutine, and
 * the reply comes back through ProcessAsyncResult, which parses it only when the request ID
 * matches. Each parse clears the list first, so the list holds only the latest reply.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;

namespace GaiaClass
{
public class Hephaestus : GaiaService
{
    /// <summary>
    /// Stays null until the first Hephaestus runs Awake. Any later instance leaves it unchanged, so
    /// getInstance returns the first one.
    /// </summary>
    private static Hephaestus s_instance = null;
    public static Hephaestus getInstance()
    {
        return s_instance;
    }
    
    // Profile image loaded delegate
    public event System.Action< int, int, string, Texture2D > OnProfileImageLoaded = delegate {
    };
    
    // invitable friend data
    private List< AltaRex.FriendInvitableData >  m_friendInviteList = new List< AltaRex.FriendInvitableData >();
    
    public void Awake()
    {
        if (s_instance == null)
        {
            s_instance = this;
        }
    }
    
    // Get the friend invitable list
    public List< AltaRex.FriendInvitableData > getInvitableFriends()
    {
        return m_friendInviteList;
    }
    
    public void requestFriendInvitables(int p_limitCount)
    {
        GaiaParam param = new GaiaParam();
        param.service = "hephaestus";
        param.request = "1";
        // The limit travels as a decimal string, so 25 becomes "25".
        param.flags = string.Empty+p_limitCount;
        param.sessionKey = Gaia.sessionKey;
        
        StartCoroutine(DoHttpRequestAsync(param, GaiaCalls.GaiaCall.FACEBOOK_GET_INVITABLES, this));
    }
    
    public override void ProcessAsyncResult(string p_requestID, string p_result)
    {
        if(GaiaCalls.GaiaCall.FACEBOOK_GET_INVITABLES == p_requestID)
		{
            // Escapes raw ampersands, such as those in picture URLs, so that XmlReader accepts the
            // reply.
            string replacedStr = p_result.Replace("&", "&amp;");
            parseInvitableXml(replacedStr);
		}
		// Every result, whether parsed here or not, is forwarded to the shared response callback.
		CallResponseCallback(p_requestID, p_result);
    }
    
    private void parseInvitableXml(string p_xml)
    {        
        clearInvitableList();
        
        int profileIterator = 0;
        
        // parse xml
        using (XmlReader reader = XmlReader.Create(new StringReader(p_xml)))
        {
            bool unfinished = reader.Read();
            reader.ReadToFollowing("invitable");

            // After an invitable's attributes are read, the reader sits on an attribute whose name
            // is not "invitable". The next pass therefore takes the else branch and moves on.
            while (unfinished)
            {
                if (reader.Name == "invitable" && reader.IsStartElement())
                {
                    // Attributes are read by position, not by name, so the reply must list name,
                    // token, picture URL and Facebook ID in that order.
                    reader.MoveToFirstAttribute();
                    string name = reader.Value;
                    reader.MoveToNextAttribute();
                    string token = reader.Value;
                    reader.MoveToNextAttribute();
                    string pic_square = reader.Value;
                    // Turns any remaining "&amp;" in the decoded URL back into "&" before the URL
                    // is stored and downloaded.
                    pic_square = pic_square.Replace("&amp;", "&");
                    reader.MoveToNextAttribute();
                    string facebookId = reader.Value;
                    
                    setFriendInvitableData(name, token, pic_square, facebookId);                  
                    
                    DownloadManager download = new DownloadManager();
                    // The index matches the friend's position in the list, counting from 0 for the
                    // first invitable, so a loaded image can be matched to its entry.
                    download.LoadInvitableProfileImage(profileIterator, pic_square);
                    download.OnProfileImageLoaded += onImageLoaded;
                    
                    profileIterator++;
                }
                else
                {
                    unfinished = reader.Read();
                }
            }
        }
    }
    
    private void setFriendInvitableData(string p_name, string p_token, string p_pic, string p_id)
    {
        // Declared without new, so this is a value type. Every field is set before it is added,
        // and the list keeps its own copy.
        AltaRex.FriendInvitableData fr;
        fr.m_name = p_name;
        fr.m_token = p_token;
        fr.m_picture = p_pic;
        fr.m_id = p_id;
        
        addInvitablesInlist(fr);
    }
    
    private void onImageLoaded(int p_type, int p_itr, string p_facebookId, Texture2D p_pic)
    {
        OnProfileImageLoaded(p_type, p_itr, p_facebookId, p_pic);
    }
    
    private void clearInvitableList()
    {
        m_friendInviteList.Clear();
    }
    
    private void addInvitablesInlist(AltaRex.FriendInvitableData p_friendData)
    {
        m_friendInviteList.Add(p_friendData);
    }
}

}
