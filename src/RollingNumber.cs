/*
 * Animates a Text from its previous value to a new int or float target at a constant rate,
 * wrapping the formatted number in a prefix and suffix. startRoll sets a target and begins at
 * once; initValues sets a target, and start() begins later, playing a looping score sound when
 * counting up. Update moves a float accumulator each frame, only while timeScale is exactly 1, and
 * snaps to the target once it is reached or passed. interrupt snaps immediately and stops the
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class RollingNumber : MonoBehaviour 
{
    [SerializeField]
    private string m_prefix = "";
    private string m_suffix = "";
    [SerializeField]
    private string m_numberFormat = "D";
    private string m_numberFloatFormat = "F";

	private int m_displayedNumber = 0;
    private float m_displayedFloatNumber = 0;
	/// <summary>
	/// Running float value that both modes add to; int mode truncates it for display, so fractional
	/// progress carries over between frames.
	/// </summary>
	private float m_internalNumber = 0;
    /// <summary>
    /// Selects which pair of number fields drives the display; set by whichever startRoll or
    /// initValues overload was called last.
    /// </summary>
    private bool m_isFLoat = false;

    private int m_number = 0;
    private float m_floatNumber = 0;

	private bool m_isRollUp = false;
	private bool m_isRolling = false;
	/// <summary>
	/// Units per second, equal to the remaining difference over the roll time: rolling 100 up to
	/// 400 over 1.5 s gives 200 per second.
	/// </summary>
	private float m_amountPerRoll = 0f;
	
	private Text m_textComponent;
	
	public int			number
	{ get { return m_number; }	}
	
	public float		floatNumber
	{ get { return m_floatNumber; }	}
	
	public void			startRoll(int p_newNumber, float p_rollTime)
	{
        m_isFLoat = false;
        // A target equal to the current one leaves the state untouched, so no roll starts.
        if (p_newNumber != m_number)
        {
            m_isRolling = true;
            m_isRollUp = p_newNumber > m_number;
            m_displayedNumber = m_number;
            m_internalNumber = m_displayedNumber;
            m_number = p_newNumber;
            m_amountPerRoll = (m_number - m_displayedNumber) / p_rollTime;
        }
	}

    /// <summary>
    /// Same setup as startRoll but without starting the roll; call start() afterwards.
    /// </summary>
    public void			initValues(int p_newNumber, float p_rollTime = 1f)
	{
        m_isFLoat = false;
        if (p_newNumber != m_number)
        {
            m_isRollUp = p_newNumber > m_number;
            m_displayedNumber = m_number;
            m_internalNumber = m_displayedNumber;
            m_number = p_newNumber;
            m_amountPerRoll = (m_number - m_displayedNumber) / p_rollTime;
        }
	}

    public void			initValues(float p_newFloatNumber, float p_rollTime = 1f)
    {
        m_isFLoat = true;
        if (p_newFloatNumber != m_floatNumber)
        {
            m_isRollUp = p_newFloatNumber > m_floatNumber;
            m_displayedFloatNumber = m_floatNumber;
            m_internalNumber = m_displayedFloatNumber;
            m_floatNumber = p_newFloatNumber;
            m_amountPerRoll = (m_floatNumber - m_displayedFloatNumber) / p_rollTime;
        }
    }

    /// <summary>
    /// The sound plays only for increasing rolls and is not started again if it is already playing.
    /// </summary>
    public void         start()
    {
        m_isRolling = true;

        // play sound only when increment
        if (m_amountPerRoll > 0)
            if(AudioManager.getInstance().isSfxPlaying(Sfx.SE_SCORE_LOOP) == false)
		        AudioManager.getInstance().playSfx(Sfx.SE_SCORE_LOOP, true);
    }

    /// <summary>
    /// Zeros the values without rewriting the text, so the old number stays visible until the next
    /// roll updates it.
    /// </summary>
    public void         reset()
	{
        m_isRolling = false;
        m_displayedNumber = 0;
        m_displayedFloatNumber = 0;
        m_internalNumber = 0;
        m_number = 0;
        m_floatNumber = 0;
	}

	public bool			getIsRolling()
	{
		return m_isRolling;
	}
	
	/// <summary>
	/// Jumps the display to the active mode's target and stops the looping score sound.
	/// </summary>
	public void			interrupt()
	{
		m_isRolling = false;
		
        if (m_isFLoat)
        {
            m_internalNumber = m_floatNumber;
            m_displayedFloatNumber = m_floatNumber;

            m_textComponent.text = m_prefix + m_displayedFloatNumber.ToString(m_numberFloatFormat) + m_suffix;
        }
        else
        {
            m_internalNumber = m_number;
            m_displayedNumber = m_number;

            m_textComponent.text = m_prefix + m_displayedNumber.ToString(m_numberFormat) + m_suffix;
        }

		if(AudioManager.getInstance().isSfxPlaying(Sfx.SE_SCORE_LOOP) == true)
			AudioManager.getInstance().stopSfx(Sfx.SE_SCORE_LOOP);
	}

	// Use this for initialization
	private void Start () 
	{
		m_textComponent = GetComponent<Text>();
	}
	
	// Update is called once per frame
	private void Update () 
	{
		// Any timeScale other than 1, including a pause at 0, freezes the roll.
		if (m_isRolling && Time.timeScale == 1)
		{
            if (m_isFLoat)
            {
                // A target of zero or less is snapped at once through interrupt, and the rest of
                // this frame still ends with the target shown.
                if (m_floatNumber <= 0)
                { 
                    interrupt();
                }

                m_internalNumber += m_amountPerRoll * Time.deltaTime;
                m_displayedFloatNumber = m_internalNumber;
            
			    if ((m_isRollUp && m_displayedFloatNumber >= m_floatNumber) || (!m_isRollUp && m_displayedFloatNumber <= m_floatNumber))
			    {
				    m_isRolling = false;
                    m_displayedFloatNumber = m_floatNumber;
				    m_internalNumber = m_displayedFloatNumber;
			    }

                m_textComponent.text = m_prefix + m_displayedFloatNumber.ToString(m_numberFloatFormat) + m_suffix;
            }
            else
            {
                if (m_number <= 0)
                {
                    interrupt();
                }

                m_internalNumber += m_amountPerRoll * Time.deltaTime;
                m_displayedNumber = (int)m_internalNumber;

                // Passing the target in either direction ends the roll and snaps to the exact
                // value, which covers overshoot on a long frame.
                if ((m_isRollUp && m_displayedNumber >= m_number) || (!m_isRollUp && m_displayedNumber <= m_number))
                {
                    m_isRolling = false;
                    m_displayedNumber = m_number;
                    m_internalNumber = m_displayedNumber;
                }

                m_textComponent.text = m_prefix + m_displayedNumber.ToString(m_numberFormat) + m_suffix;
            }
		}
	}
}
