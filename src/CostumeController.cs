/*
 * Spawns one costume from a list of prefabs as a child of this object and replaces any costume
 * spawned before it. It forwards the spawned costume's animator, transforms and trail, and each of
 * these is null while no costume is loaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class CostumeController : MonoBehaviour
{
    [SerializeField]
    private List<Costume> m_costumes = new List<Costume>();

    private Costume m_currentCostume;

    public Costume equippedCostume
    {
        get { return m_currentCostume; }
    }

    public Animator animator
    {
        get
        {
            if(null == m_currentCostume)
            {
                return null;
            }

            return m_currentCostume.animator;
        }
    }

    public Transform centerOfMass
    {
        get
        {
            if(null == m_currentCostume)
            {
                return null;
            }

            return m_currentCostume.centerOfMass;
        }
    }

    public Transform trailPosition
    {
        get
        {
            if(null == m_currentCostume)
            {
                return null;
            }

            return m_currentCostume.trailPosition;
        }
    }

    public TrailRenderer motionTrail
    {
        get
        {
            if (null == m_currentCostume)
            {
                return null;
            }

            return m_currentCostume.motionTrail;
        }
    }
	
	public void loadCostume(SnoopyCostumeType p_costumeId)
    {
        // The enum value is shifted by one to index the list, so value -1 maps to slot 0 and value
        // 0 maps to slot 1.
        int id = (int)p_costumeId + 1;

        if (m_costumes.Count == 0)
        {
            return;
        }

        // An invalid index or an empty slot returns early and keeps the current costume.
        if (id < 0 || id >= m_costumes.Count)
        {
            return;
        }

        if (null == m_costumes[id])
        {
            return;
        }
        
        if (null != m_currentCostume)
        {
            // Destroy is deferred to the end of the frame and only works in play mode, so in the
            // editor DestroyImmediate removes the costume at once.
            if (Application.isPlaying)
            {
                Destroy(m_currentCostume.gameObject);               
            }
            else
            {
                DestroyImmediate(m_currentCostume.gameObject);
            }
            
        }
        
        // Spawned at the origin, then parented and zeroed locally so it sits on this object's
        // pivot.
        m_currentCostume = (Instantiate(m_costumes[id].gameObject, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Costume>();
        m_currentCostume.transform.parent = transform;
        m_currentCostume.transform.localPosition = Vector3.zero;
        m_currentCostume.transform.localRotation = Quaternion.identity;
    }
}
