/*
 * Fills the attached Text from the localization manager once per enable. Disabling clears the flag
 * so the next enable fetches the text again, and a missing manager leaves the flag unset so the
 * next enable retries.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationText : MonoBehaviour
{
   
    [SerializeField]
    private string m_localizationId = string.Empty;
    private bool m_isSet = false;


    private void OnEnable()
    {
        if (!m_isSet) setString();
    }

    private void OnDisable()
    {
        m_isSet = false;
    }

    private void setString()
    {
        if (LocalizationManager.getInstance() == null) return;
        if (string.Empty != m_localizationId)
        {
            GetComponent<Text>().text = LocalizationManager.getInstance().getStringValue(m_localizationId);
        }

        m_isSet = true;
    }

   
}
