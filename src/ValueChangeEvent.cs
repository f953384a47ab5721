using UnityEngine;

/// <summary>
/// Value change event.
/// </summary>
public struct ValueChangeEvent<T> {
	/// <summary>
	/// As a struct, copies keep separate handler lists. Store it in a field and call it on that
	/// field, not on a copy.
	/// </summary>
	private event OnValueChanged<T> m_onValueChanged;
	
	/// <summary>
	/// <para>Add an handler to events that should be invoked when the value changes value.</para>
	/// </summary>
	/// <param name='p_event'>
	/// OnValueChanged<typeparamref name="T"> p_event.
	/// </param>
	public void addEvent (OnValueChanged<T> p_event){
		m_onValueChanged += p_event;
	}

	/// <summary>
	/// <para>Trigger the event.</para>
	/// <para>This will not trigger the event if oldValue is equal newValue.</para>
	/// </summary>
	/// <param name='p_oldValue'>
	/// T oldValue.
	/// </param>
	/// <param name='p_newValue'>
	/// T newValue.
	/// </param>
	public void invokeEvent (T p_oldValue, T p_newValue){
		// Setting a value to itself fires nothing. Two nulls count as equal, so null to null is
		// silent.
		if (object.Equals(p_oldValue, p_newValue)){
			return;
		}
		// Null until a handler has been added.
		if (m_onValueChanged != null) {
			m_onValueChanged(p_oldValue, p_newValue);
		}
	}
}
