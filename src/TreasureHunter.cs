/*
 * Pairs a pointer power-up with treasure objects. While the hunter is active its trigger collider
 * is on, and TreasureObject instances overlapping it register in its target list and remove
 * themselves on exit or when disabled. Each physics step the hunter follows the character at
 * m_offset. If any target is listed, it points its animator's transform at the first one and keeps
 * a looping sound going; when the list empties, it hides the indicator, resets its direction and
 * stops the sound.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider2D))]
public class TreasureHunter : Powerup
{
    #region Member Variables
    [SerializeField][Header("Treasure Hunter")]
    private RunningCharacterController m_affectedCharacter;

    private List<TreasureObject> m_targets;
    private bool m_isShowing;

    [SerializeField] private Vector3 m_offset = Vector3.zero;
    #endregion

    #region Public Methods
    public override void activate()
    {
		base.activate();
        GetComponent<Collider2D>().enabled = true;
	}

    public override void deactivate()
    {
		base.deactivate();
        GetComponent<Collider2D>().enabled = false;
    }

    public override void initialize()
    {
        base.initialize();

        GetComponent<Collider2D>().enabled  = false;
        // initialize must run before onFixedUpdate, which reads m_targets. It also needs
        // m_animationEffect assigned, because the next line uses it directly.
        m_targets = new List<TreasureObject>();

		m_animationEffect.SetBool("Is Showing", false);
    }

    public void addTargetObject(TreasureObject p_target)
    {
        // Duplicates are not filtered, and removeTargetObject drops only one occurrence.
        m_targets.Add(p_target);
    }

    public void removeTargetObject(TreasureObject p_target)
    {
        m_targets.Remove(p_target);
    }
	#endregion

	#region Protected Methods
	protected override void onFixedUpdate()
	{
        // Move with character based on offset
		transform.position = m_affectedCharacter.transform.position + m_offset;

		// Detect nearby treasures
		if (m_targets.Count > 0)
        {
            // m_isShowing makes the hide branch run only once after the last target leaves,
            // instead of on every step.
            m_isShowing = true;
            // Get target
            Vector3 targetPos = m_targets[0].transform.position;

            // Get vector from hunter to treasure
            Vector3 vecToTarget = targetPos - transform.position ;

            Vector3 normalizeDir = vecToTarget.normalized;

			// Show an indicator showing where the treasure is relative to the hunter
			m_animationEffect.SetBool("Is Showing", true);
            // Aligning the local x axis with the direction turns the indicator toward the target.
            m_animationEffect.transform.right = normalizeDir;

            // Play sound effect.
            if (AudioManager.getInstance() != null && !AudioManager.getInstance().isSfxPlaying(Sfx.SE_ACTIVE_TREASURE_HUNTER))
			{
				AudioManager.getInstance().playSfx(Sfx.SE_ACTIVE_TREASURE_HUNTER, true);
			}
		}
        else if(m_isShowing)
		{
            m_isShowing = false;
			m_animationEffect.SetBool("Is Showing", false);
			m_animationEffect.transform.right = Vector3.right;

			// Stop sound effect.
			if (AudioManager.getInstance() != null && AudioManager.getInstance().isSfxPlaying(Sfx.SE_ACTIVE_TREASURE_HUNTER))
			{
				AudioManager.getInstance().stopSfx(Sfx.SE_ACTIVE_TREASURE_HUNTER);
			}
		}
	}
	#endregion
}

public class TreasureObject : MonoBehaviour
{
    /// <summary>
    /// Remembers only the most recent hunter entered, so OnDisable unregisters from that one.
    /// </summary>
    private TreasureHunter targettingHunter = null;

	private void OnTriggerEnter2D(Collider2D p_collider)
	{
		TreasureHunter hunter = p_collider.GetComponent<TreasureHunter>();

        if(null != hunter)
        {
            targettingHunter = hunter;
            hunter.addTargetObject(this);
		}
	}

    private void OnTriggerExit2D(Collider2D p_collider)
    {
		TreasureHunter hunter = p_collider.GetComponent<TreasureHunter>();

		if (null != hunter)
		{
			hunter.removeTargetObject(this);
            if (targettingHunter == hunter)
            {
                targettingHunter = null;
            }
		}
    }

    private void OnDisable()
    {
        if (null != targettingHunter)
        {
            targettingHunter.removeTargetObject(this);
            targettingHunter = null;
        }
    }
}
