/*
 * Keeps the friend list in a singleton asset in the Friends folder, with its length tied to the
 * number of CharacterFriendsIds values.
 */
using System.Collections.Generic;
using UnityEngine;

public class BriefingSettings : SingletonAsset<BriefingSettings>, IInspectorGUI
{

    [SerializeField]
    private List<CharacterFriend> m_friendsList = new List<CharacterFriend>();
    private CharacterFriendsIds[] m_characterFriendsEnums;

    private bool m_friendListIsExpanded = true;
    private string m_newFriendName = string.Empty; 

    /// <summary>
    /// This is a shallow copy: callers get a new list they can change, but its entries are the same
    /// friend objects.
    /// </summary>
    public List<CharacterFriend> getFriendListDuplicate() {
        List<CharacterFriend> tmpLt = new List<CharacterFriend>();
        foreach(CharacterFriend cf in m_friendsList) {
            tmpLt.Add(cf);
        }
        return tmpLt;
    }

    public void OnEnable() {

        m_characterFriendsEnums = (CharacterFriendsIds[])System.Enum.GetValues(typeof(CharacterFriendsIds));
        
        // Pads with nulls until the list has two fewer entries than the enum has values, so five
        // enum values make three entries.
        for (int i = m_friendsList.Count; i < m_characterFriendsEnums.Length - 2; i++)
        {
            m_friendsList.Add(null);
        }

        // Trims any surplus past that length, so the count ends up equal to it.
        if(m_characterFriendsEnums.Length - 2 < m_friendsList.Count)
        {
            m_friendsList.RemoveRange(m_characterFriendsEnums.Length - 2, m_friendsList.Count - (m_characterFriendsEnums.Length - 2));
        }

        initialize();
    }

    public override string getFolder()
    {
        return "Friends";
    }

    private bool createFriendData(CharacterFriend p_friend)
    {
        Log.info("Creating Friend Asset Data");
        return p_friend.createAssetData();
    }
}

public class CharacterFriend : Friends
{

} 
