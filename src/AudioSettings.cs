using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This keeps the inspector lists the same length as their enums so the enum value indexes the
/// list.
/// </summary>
public class AudioSettings : SingletonAsset<AudioSettings>, IInspectorGUI
{
    //Public settings and functions getter
    public List<AudioBgm> getBgmList()
    {
        return m_bgmList;
    }//------------------------------------

    public List<AudioSfx> getSfxList()
    {
        return m_sfxList;
    }//------------------------------------
    //*************************

    [SerializeField] private List<AudioBgm> m_bgmList = new List<AudioBgm>();
    [SerializeField] private List<AudioSfx> m_sfxList = new List<AudioSfx>();

    Bgm[] m_bgmEnums;
    Sfx[] m_sfxEnums;

    //Functions
    public void OnEnable()
    {
        m_bgmEnums = ((Bgm[])System.Enum.GetValues(typeof(Bgm)));
        m_sfxEnums = ((Sfx[])System.Enum.GetValues(typeof(Sfx)));

        //insert null to the end of the list
        for(int i = m_bgmList.Count; i < (m_bgmEnums.Length - 2); ++i)
        {
            m_bgmList.Add(null);
        }

        //remove to the end of the list
        if( (m_bgmEnums.Length - 2) < m_bgmList.Count)
        {
            m_bgmList.RemoveRange((m_bgmEnums.Length - 2), m_bgmList.Count - (m_bgmEnums.Length - 2));
        }

        //insert null to the end of the list
        for (int i = m_sfxList.Count; i < (m_sfxEnums.Length - 2); ++i)
        {
            m_sfxList.Add(null);
        }

        //remove to the end of the list
        if ((m_sfxEnums.Length - 2) < m_sfxList.Count)
        {
            // This is the number of surplus entries, the same count the bgm branch works out
            // inline.
            int idx = m_sfxList.Count - m_sfxEnums.Length + 2;
            m_sfxList.RemoveRange((m_sfxEnums.Length - 2), idx);
        }

        initialize();
    }//------------------------------------

    //
    //  UI AREA
    //

    //
    //  Foldout state
    //
    private bool m_bgmListIsExpanded = true;
    private bool m_sfxListIsExpanded = true;

    //
    // BGM LIST FUNCTION
    //
    private string m_newBgmName = string.Empty;

    private string m_newSfxName = string.Empty;

    //Class functions
    private bool createBgmData(AudioBgm p_bgm)
    {
        return p_bgm.createAssetData();
    }//------------------------------------

    //Class functions
    private bool createSfxData(AudioSfx p_sfx)
    {
        return p_sfx.createAssetData();
    }//------------------------------------

    public override string getFolder()
    {
        return "Audio";
    }//------------------------------------
}
