using System.Collections;
using UnityEngine;

/// <summary>
/// Shows one tutorial panel at a time for a fixed time; only one instance is kept through the
/// static Instance.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    [Header("Tutorial Settings")]
    [SerializeField] private GameObject[] m_TutorialUIs;
    [SerializeField] private float m_TutorialShowTime = 4f;
    private Coroutine tutorialCoroutine;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// A newer call replaces the panel shown and restarts the timer.
    /// </summary>
    public void EnableTutorialUI(int index)
    {
        if (tutorialCoroutine != null)
        {
            StopCoroutine(tutorialCoroutine);
            tutorialCoroutine = null;
        }

        foreach (GameObject tutorialUI in m_TutorialUIs)
        {
            tutorialUI.SetActive(false);
        }

        m_TutorialUIs[index].SetActive(true);
        tutorialCoroutine = StartCoroutine(WaitForTutorialEnd(index));
    }

    IEnumerator WaitForTutorialEnd(int index)
    {
        yield return new WaitForSeconds(m_TutorialShowTime);
        m_TutorialUIs[index].SetActive(false);
        tutorialCoroutine = null;
    }
}
