using UnityEngine;

/// <summary>
/// Music asset type; all behaviour comes from Audio.
/// </summary>
public class AudioBgm : Audio
{

}
