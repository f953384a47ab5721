/// <summary>
/// A value changed from p_oldValue to p_newValue.
/// </summary>
public delegate void OnValueChanged<T>(T p_oldValue, T p_newValue);
