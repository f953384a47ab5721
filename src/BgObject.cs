/*
 * Background subclass with no added members, using its folder logic.
 */
using UnityEngine;

public class BgObject : Background 
{
}
