/*
 * Lets one button switch between indexed sprite sets, where each index picks a normal, a pressed
 * and a disabled sprite. Click listeners receive the last chosen index. The component keeps its
 * own interactable and shown flags, so hiding can block clicks without losing the interactable
 * setting.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
[ExecuteInEditMode]
public class ChangingButton : MonoBehaviour
{
    [SerializeField]
    private int m_showIdx;

    [SerializeField]
    private List<Sprite> m_images = new List<Sprite>();

    [SerializeField]
    private List<Sprite> m_hitImages = new List<Sprite>();

    [SerializeField]
    private List<Sprite> m_disabledImages = new List<Sprite>();

    private int m_storedIdx = -1;
    private bool m_isInteractable = true;
    private bool m_isShowing = true;

    public bool interactable
    {
        get { return m_isInteractable; }
        set
        {
            if (m_isInteractable != value)
            {
                GetComponent<Button>().interactable = value;
                m_isInteractable = value;
            }
        }
    }

    public bool shown
    {
        get { return m_isShowing; }
        set
        {
            if (m_isShowing != value)
            {
                // Hiding always blocks clicks; showing again restores whatever the interactable
                // flag holds.
                GetComponent<Button>().interactable = value && m_isInteractable;
                GetComponent<Image>().enabled = value;
                m_isShowing = value;
            }
        }
    }

    public void setImage(int p_index)
    {
        // Only m_images bounds the index, so under sprite swap the hit and disabled lists also
        // need an entry at p_index.
        if (p_index < 0 || p_index >= m_images.Count) return;
        Button button = GetComponent<Button>();

        button.image.sprite = m_images[p_index];
        if (Selectable.Transition.SpriteSwap == button.transition)
        {
            SpriteState spriteState = button.spriteState;
            spriteState.disabledSprite = m_disabledImages[p_index];
            spriteState.pressedSprite = m_hitImages[p_index];
            button.spriteState = spriteState;
        }

        m_showIdx = p_index;
        m_storedIdx = p_index;
    }

    public void addOnClickListener(UnityAction<int> p_call)
    {
        Button button = GetComponent<Button>();
        // The lambda reads m_storedIdx at click time, so listeners get the latest setImage index,
        // or -1 if none was set.
        button.onClick.AddListener(() => p_call(m_storedIdx));
    }

    private void Update()
    {
    }
}
