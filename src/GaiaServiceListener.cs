/*
 * Routes service responses to callbacks registered by request id, and routes purchase results to a
 * single purchase callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class GaiaServiceListener : IGaiaServiceListener 
{
    private GaiaServiceCallbackIap m_callbackIap;
    private Dictionary<string, GaiaServiceCallback> m_callBackDictionary = new Dictionary<string, GaiaServiceCallback>();

    public void registerCallback(string p_requestID, GaiaServiceCallback p_function)
    {
        // Registering an id again replaces its callback, and callbacks stay registered after
        // firing until removeCallback.
        m_callBackDictionary[p_requestID] = p_function;
    }

    public void removeCallback(string p_requestID)
    {
        if (m_callBackDictionary.ContainsKey(p_requestID))
        {
            m_callBackDictionary.Remove(p_requestID);
        }
    }

    public GaiaServiceCallbackIap callbackIap 
    {
        set { m_callbackIap = value; }
    }

    public void onResponse(string p_requestId, object p_result)
    {
        // Responses with no registered callback are dropped.
        if (m_callBackDictionary.ContainsKey(p_requestId))
        {
            GaiaServiceCallback callBack = m_callBackDictionary[p_requestId];
            callBack(p_requestId, p_result);
        }
    }

    public void onIapResult(AltaRex.PurchaseStatus p_result)
    {
        if (m_callbackIap != null)
        {
            GaiaServiceCallbackIap callBack = m_callbackIap;
            // The purchase callback is cleared only when it returns true, so returning false keeps
            // it for the next result.
            if (callBack(p_result))
            {
                m_callbackIap = null;
            }
        }
    }
   
}
