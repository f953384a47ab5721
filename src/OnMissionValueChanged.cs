/// <summary>
/// A mission value changed for a friend.
/// </summary>
public delegate void OnMissionValueChanged<T1, T2>(T1 p_newFriend, T2 p_newValue);
