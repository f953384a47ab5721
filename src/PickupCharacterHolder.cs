/*
 * Keeps an ordered list of attached PickupCharacters, giving each new one a follow distance one
 * interval further back so they form a line. Characters are removed from the end of the list, one
 * at a time or all at once, unless protectPassengers is set. transferPickUpCharacters re-attaches
 * every character to another holder and empties this one. The list is created in Start, so the
 * holder can't be used before Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickupCharacterHolder : MonoBehaviour
{
    private List<PickupCharacter> m_pickupCharacters;

    private bool m_protectPassengers;

    [SerializeField]
    protected float m_followDistance = 1;    // how far the pickup characters follow us

    [SerializeField]
    protected float m_followIntervals = 0.25f;       // the distance between pickup characters

    public int numAttached
    {
        get { return m_pickupCharacters.Count; }
    }

    public bool protectPassengers
    {
        get { return m_protectPassengers; }
    }

    public void setProtectPassengers(bool p_flag)
    {
        m_protectPassengers = p_flag;
    }

    public void attachPickupCharacter(PickupCharacter p_character)
    {
        // With a distance of 1 and an interval of 0.25, the third character attached follows at
        // 1.5.
        float followDistance = m_followDistance + m_pickupCharacters.Count * m_followIntervals; // this makes sure that the others follow the last one added
        p_character.onAttach(transform, followDistance);
        m_pickupCharacters.Add(p_character);
    }

    public PickupCharacter detachPickupCharacter()
    {
        if (protectPassengers)
        {
            return null;
        }

        PickupCharacter pickUpCharacter = null;

        if (m_pickupCharacters.Count > 0)
        {
            pickUpCharacter = m_pickupCharacters[m_pickupCharacters.Count - 1];
            if (null != pickUpCharacter)
            {
                pickUpCharacter.onDetach();
            }

            m_pickupCharacters.Remove(pickUpCharacter);
        }

        return pickUpCharacter;
    }

    /// <summary>
    /// Attach order is kept, so the new owner rebuilds the same line using its own distance
    /// settings.
    /// </summary>
    public void transferPickUpCharacters(PickupCharacterHolder p_newOwner)
    {
        foreach (PickupCharacter pickupCharacter in m_pickupCharacters)
        {
            p_newOwner.attachPickupCharacter(pickupCharacter);
        }

        m_pickupCharacters.Clear();
    }

    public void detachAllPickupCharacters()
    {
        if (protectPassengers)
        {
            return;
        }

        while (m_pickupCharacters.Count > 0)
        {
            detachPickupCharacter();
        }
    }

    private void Start()
    {
        m_pickupCharacters = new List<PickupCharacter>();
    }
}
