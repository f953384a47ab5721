/*
 * A Decor subtype that adds a public flag recording whether it is loaded.
 */
using UnityEngine;

public class MgDecor : Decor
{
    public bool m_isLoaded = false;
}
