/*
 * Exposes a costume prefab's serialized animator, center-of-mass and trail-position transforms and
 * trail renderer through read-only properties, which CostumeController forwards from whichever
 * costume it has spawned.
 */
using UnityEngine;

public class Costume : MonoBehaviour 
{
    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private Transform m_centerOfMass;

    [SerializeField]
    private Transform m_trailPosition;

    [SerializeField]
    private TrailRenderer m_trail;

    public Animator animator
    {
        get { return m_animator; }
    }

    public Transform centerOfMass
    {
        get { return m_centerOfMass; }
    }

    public Transform trailPosition
    {
        get { return m_trailPosition; }
    }

    public TrailRenderer motionTrail
    {
        get { return m_trail; }
    }
}
