/// <summary>
/// Called with a Gaia request's id and result.
/// </summary>
public delegate bool GaiaServiceCallback(string p_requestId, object p_result);
