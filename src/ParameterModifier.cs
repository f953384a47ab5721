/*
 * Holds inspector-set stat changes that MainCharacterController reads from a costume in
 * loadCostume or from a driver in setDriverController: added speed and jump height, plus spin
 * speed, spin score and weight multipliers.
 */
using UnityEngine;

public class ParameterModifier : MonoBehaviour
{
    [SerializeField]
    private float m_speedToAdd;

    [SerializeField]
    private float m_jumpHeightToAdd;

    /// <summary>
    /// The multipliers default to 1, so leaving one unset leaves that stat unchanged.
    /// </summary>
    [SerializeField]
    private float m_spinSpeedMultiplier = 1;

    [SerializeField]
    private float m_spinScoreMultiplier = 1;

    [SerializeField]
    private float m_weightMultiplier = 1;

    public float additionalSpeed
    {
        get { return m_speedToAdd; }
    }

    public float additionalJumpHeight
    {
        get { return m_jumpHeightToAdd; }
    }

    public float spinSpeedMultiplier
    {
        get { return m_spinSpeedMultiplier; }
    }

    public float spinScoreMultiplier
    {
        get { return m_spinScoreMultiplier; }
    }

    public float weightMultiplier
    {
        get { return m_weightMultiplier; }
    }
}
