/*
 * Applies the serialized sorting layer name and order to this object's Renderer at Start. It
 * applies them again on the next Update after layerOrder is set, in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SortingLayerOverride : MonoBehaviour {

	[SerializeField]
	private string m_sortingLayer = "Default";
	[SerializeField]
	private int m_layerOrder = 0;

	private bool m_override = false;

	public int layerOrder
	{
		get
		{
			return m_layerOrder;
		}
		set
		{
			m_layerOrder = value;
			// Setting the order only marks it; the renderer changes on the next Update.
			m_override = true;
		}
	}
	
	private void Start()
	{
		overrideLayerInfo();
	}
	
	private void Update()
	{
		if(m_override)
		{
			overrideLayerInfo();
		}
	}

	private void overrideLayerInfo()
	{
		m_override = false;

		Renderer renderer = GetComponent<Renderer>();
		
		// Objects without a Renderer are skipped.
		if (null != renderer) {
			renderer.sortingLayerName = m_sortingLayer;
			renderer.sortingOrder = m_layerOrder;
		}
	}
}
