/*
 * Shows the credit text in pages of 16 lines, with previous and next buttons shown only where
 * another page exists. Start splits the text asset into pages and wires up the buttons. Each
 * enable returns to the first page, and close hides the screen with a back sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditScreen : MonoBehaviour
{
    private const int LINES_PER_PARAGRAPH = 16;

    [SerializeField]
    private TextAsset m_creditText;
    [SerializeField]
    private Text m_detailsBox;
    [SerializeField]
    private Button m_prevButton;
    [SerializeField]
    private Button m_nextButton;

    private int m_currentPage;
    private List<string> m_text = new List<string>();

    public void close()
    {
        gameObject.SetActive(false);
        AudioManager.getInstance().playSfx(Sfx.SE_BACK);
    }

    private void OnEnable()
    {
        // On the first enable this runs before Start, so the page list is still empty: updateText
        // leaves the text alone and both buttons stay hidden until Start fills the list.
        m_currentPage = m_currentPage = 0;
        updateText();
        updatePageButtons();
    }

    private void Start()
    {
        buildParagraphList();
        updateText();

        m_prevButton.onClick.AddListener(onPrevButton);
        m_nextButton.onClick.AddListener(onNextButton);

        updatePageButtons();
    }

    private void buildParagraphList()
    {
        string[] lines = m_creditText.text.Split('\n');
        int lineCount = 0;

        string paragraph = string.Empty;

        for (int i = 0; i < lines.Length; ++i)
        {
            // Each line gets its newline back; e.g. 40 lines make pages of 16, 16 and 8 lines.
            paragraph += lines[i] + '\n';
            lineCount++;

            if (lineCount >= LINES_PER_PARAGRAPH)
            {
                m_text.Add(paragraph);
                paragraph = string.Empty;
                lineCount = 0;
            }
        }

        // The leftover lines become a last, shorter page.
        if (paragraph != string.Empty)
            m_text.Add(paragraph);
    }

    private void updateText()
    {
        if (m_text != null && m_text.Count > 0)
        {
            m_detailsBox.text = m_text[m_currentPage];
        }
    }

    private void updatePageButtons()
    {
        m_prevButton.gameObject.SetActive(m_currentPage > 0);
        m_nextButton.gameObject.SetActive(m_currentPage < m_text.Count - 1);
    }

    private void onPrevButton()
    {
        m_currentPage = m_currentPage <= 0 ? 0 : m_currentPage - 1;

        updateText();
        updatePageButtons();
    }

    private void onNextButton()
    {
        int lastPage = m_text.Count - 1;
        m_currentPage = m_currentPage >= lastPage ? lastPage : m_currentPage + 1;

        updateText();
        updatePageButtons();
    }

}
