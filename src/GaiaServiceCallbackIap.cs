/// <summary>
/// Called with a purchase result; returning true unregisters the callback.
/// </summary>
public delegate bool GaiaServiceCallbackIap(AltaRex.PurchaseStatus p_result);
