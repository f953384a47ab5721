using UnityEngine;
/// <summary>
/// Because this is a struct, each copy keeps its own handler list. Handlers added to a copy are not
/// seen by the original.
/// </summary>
public struct MissionValueChangeEvent<T1, T2> {
    private event OnMissionValueChanged<T1, T2> m_onValueChanged;
    
    /// <summary>
    /// <para>Add an handler to events that should be invoked when the value changes value.</para>
    /// </summary>
    /// <param name='p_event'>
    /// OnMissionValueChanged p_event.
    /// </param>
    public void addEvent (OnMissionValueChanged<T1, T2> p_event){
        m_onValueChanged += p_event;
    }

    /// <summary>
    /// <para>Trigger the event.</para>
    /// <para>This will not trigger the event if p_newFriend is equal p_newValue.</para>
    /// </summary>
    /// <param name='p_newFriend'>
    /// T1 newFriend.
    /// </param>
    /// <param name='p_newValue'>
    /// T2 newValue.
    /// </param>
    public void invokeEvent (T1 p_newFriend, T2 p_newValue){
        // Skips the call when the two arguments are equal by object.Equals, which also counts two
        // nulls as equal.
        if (object.Equals(p_newFriend, p_newValue)){
            return;
        }
        // Null until the first handler is added.
        if (m_onValueChanged != null) {
            m_onValueChanged(p_newFriend, p_newValue);
        }
    }
}
