/*
 * Keeps one shared poof animation, motion trail and speed boost effect, and moves them between
 * parent transforms on request instead of creating new ones. The first instance to wake becomes
 * the static instance. The trail must be handed in through setMotionTrail before the other trail
 * methods act on it. pauseMotionTrail stores the trail length that unpauseMotionTrail later puts
 * back.
 */
using UnityEngine;
using System.Collections;

public class VfxManager : MonoBehaviour {

    [Header("MC Animations and Effects")]
    [SerializeField] private SpeedBoostEffect m_speedBoost;

    [Header("Friend Effects")]
    [SerializeField] private Animator m_poofEffect;

    private TrailRenderer m_motionTrail;
    private float m_motionTrailTime = 1.0f;

    private static VfxManager s_instance = null;
    public static VfxManager instance {
        get { return s_instance; }
    }

    public void attachPoofAndShow(Transform p_parent) {
        if (null != m_poofEffect) {
            m_poofEffect.transform.parent = p_parent;
            m_poofEffect.transform.localPosition = Vector3.zero;
            m_poofEffect.SetTrigger(Animator.StringToHash("Poof"));
        }
    }

    public void setMotionTrail(TrailRenderer p_motionTrail) {
        if (null != p_motionTrail) {
            m_motionTrail = p_motionTrail;
        }
    }

    /// <summary>
    /// Passing -1 keeps the current start width. Clearing first drops points left at the old
    /// position, so no streak is drawn across the jump to the new parent.
    /// </summary>
    public void attachMotionTrail(Transform p_parent, float p_newWidth) {
        if (null != m_motionTrail) {
            m_motionTrail.Clear();
            if (p_newWidth != -1.0f) {
                m_motionTrail.startWidth = p_newWidth;
            }
            m_motionTrail.transform.parent     = p_parent;
            m_motionTrail.transform.localPosition = Vector3.zero;
            m_motionTrail.transform.localRotation = Quaternion.identity;
        }
    }

    public void clearMotionTrail() {
        if (null != m_motionTrail) {
            m_motionTrail.Clear();
        }
    }

    /// <summary>
    /// Saves the trail time and sets it to 0 so the trail shows nothing. unpauseMotionTrail
    /// restores the saved value, or 1 if no pause came first.
    /// </summary>
    public void pauseMotionTrail() {
        m_motionTrailTime   = m_motionTrail.time;
        m_motionTrail.time  = 0.0f;
    }

    public void unpauseMotionTrail() {
        StartCoroutine(resetMotionTrail());
    }

    public void setMotionTrailEnabled(bool p_enabled) {
        if (null != m_motionTrail) {
            m_motionTrail.Clear();
            m_motionTrail.enabled = p_enabled;
        }
    }

    public void activateSpeedBoost(Transform p_parent, float p_offset) {
        if (null != m_speedBoost) {
            // Detached before activate, so the effect does not stay a child of this manager.
            // deactivateSpeedBoost later puts it back here at zero offset.
            m_speedBoost.transform.parent = null;
            m_speedBoost.activate(p_parent, p_offset);
        }
    }

    public void deactivateSpeedBoost() {
        if (null != m_speedBoost) {
            m_speedBoost.deactivate();
            m_speedBoost.transform.parent       = this.transform;
            m_speedBoost.transform.localPosition = Vector3.zero;
            m_speedBoost.transform.localRotation = Quaternion.identity;
        }
    }

    public void attachSpeedBoost(Transform p_parent, float p_offset) {
        if (null != m_speedBoost) {
            m_speedBoost.activate(p_parent, p_offset);
        }
    }

    void Awake() {
        if (null != s_instance) {
            // Destroys only this component, not its GameObject, so s_instance stays the first one
            // created.
            Destroy(this);
        } else {
            s_instance = this;
        }
    }

    void Update() {
    }

    private IEnumerator resetMotionTrail() {
        yield return new WaitForEndOfFrame();
        m_motionTrail.time  = m_motionTrailTime;
    }
}
