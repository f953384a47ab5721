/*
 * Seats PassengerCharacter objects at a list of seat transforms and takes them off again, last
 * seated first. Capacity has two limits: the number of seat transforms, and a ride budget where
 * one ride is used up each time the car is emptied. A protect flag blocks every detach.
 * DriverCollision reads priority, free seats and that flag to decide who boards whom.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(RunningCharacterController))]
public class DriverCharacter : MonoBehaviour 
{
    [SerializeField]
    protected int m_priority = 0;

    [SerializeField]
    private int m_totalRides = 1;
    /// <summary>
    /// Counts rides used; it rises only when a detach empties the car, and only resetRides sets it
    /// back to zero.
    /// </summary>
    private int m_numRides = 0;

    [SerializeField]
    List<Transform> m_passengerPositions = new List<Transform>();

    [SerializeField]
    [Header("Sound Effects")]
    private Sfx m_sfxAttach = Sfx.NONE;
    [SerializeField]
    private Sfx m_sfxDetach = Sfx.NONE;

    List<PassengerCharacter> m_passengers = new List<PassengerCharacter>();
    /// <summary>
    /// Cached in Start, so id and isGrounded can't be read before Start has run.
    /// </summary>
    RunningCharacterController m_runningController = null;
    
    bool m_protectPassengers = false;

    #region Properties

    public Constants.CharacterIds id
    {
        get
        {
            return m_runningController.id;
        }
    }

    public int priority
    {
        get
        {
            return m_priority;
        }
    }

    public virtual int numPassengers
    {
        get
        {
            return m_passengers.Count;
        }
    }

    public virtual int numPassengerSeats
    {
        get
        {
            return m_passengerPositions.Count;
        }
    }

    public bool hasAvailableSeats
    {
        get
        {
            int passengers = numPassengers;
            // Both limits must have room: for example, 2 seats with 1 passenger but 1 of 1 rides
            // used gives false.
            return numPassengerSeats > passengers && m_totalRides > m_numRides;
        }
    }

    public bool protectPassengers
    {
        get
        {
            return m_protectPassengers;
        }
    }

    public bool isGrounded
    {
        get
        {
            return m_runningController.isGrounded;
        }
    }

    #endregion

    #region Attach & Detach

    public virtual bool attachCharacter(PassengerCharacter p_passenger)
    {
        if (m_numRides== m_totalRides) {
            return false;
        }

        int numInCar = m_passengers.Count;
        if (numInCar >= m_passengerPositions.Count)
        {
            return false;
        }

        // A driver that is also a passenger and has already detached takes no one aboard.
        PassengerCharacter par = GetComponent<PassengerCharacter>();
        if (null != par && par.hasDetached)
        {
            return false;
        }

        if (m_sfxAttach!= Sfx.NONE) {
            AudioManager.getInstance().playSfx(m_sfxAttach);
        }

        // The new passenger takes the seat at the index of the current count, so seats fill in
        // list order, the reverse of the order detachCharacter empties them.
        p_passenger.transform.parent = m_passengerPositions[numInCar];
        p_passenger.transform.localPosition = Vector3.zero;
        p_passenger.transform.localRotation = Quaternion.identity;

        m_passengers.Add(p_passenger);
        p_passenger.onAttach(this);
        return true;
    }

    public virtual PassengerCharacter detachCharacter()
    {
        if (protectPassengers)
        {
            return null;
        }

        int numInCar = m_passengers.Count;
        if (numInCar <= 0)
        {
            return null;
        }

        PassengerCharacter p = m_passengers[numInCar - 1];
        p.transform.parent = null;
        p.transform.up = Vector3.up;
        p.onDetach();
        m_passengers.Remove(p);

        // Only the detach that empties the car plays the sound and uses a ride; with m_totalRides
        // of 1 the car takes no one else until resetRides.
        if (numInCar <= 1)
        {
            if (m_sfxDetach != Sfx.NONE) {
                AudioManager.getInstance().playSfx(m_sfxDetach);
            }
            m_numRides++;
        }

        return p;
    }

    public virtual List<PassengerCharacter> detachAll()
    {
        if (protectPassengers)
        {
            return null;
        }

        List<PassengerCharacter> list = new List<PassengerCharacter>();
        PassengerCharacter p = detachCharacter();
        while (null != p)
        {
            list.Add(p);
            p = detachCharacter();
        }

        // After all seated passengers, this object's own PassengerCharacter is appended, so the
        // driver itself is handed over like a passenger.
        p = GetComponent<PassengerCharacter>();
        if (null != p)
        {
            list.Add(p);
        }

        return list;
    }

    #endregion

    public void resetRides()
    {
        m_numRides = 0;
    }

    public virtual void setProtectPassengers(bool p_flag)
    {
        m_protectPassengers = p_flag;
    }

    void Start()
    {
        m_runningController = GetComponent<RunningCharacterController>();
    }
}
