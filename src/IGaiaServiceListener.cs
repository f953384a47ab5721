/// <summary>
/// Receives the Gaia replies: each request's result and the in-app purchase result.
/// </summary>
public interface IGaiaServiceListener
{
	void onResponse(string p_requestId, object p_result);
	void onIapResult(AltaRex.PurchaseStatus p_result);
}
