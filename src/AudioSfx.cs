/*
 * Subclass of Audio for sound effects that adds no members.
 */
using UnityEngine;

public class AudioSfx : Audio
{

}
