using System.Collections;
using UnityEngine;

/// <summary>
/// Black overlay and loading indicator shown between scenes; a single persistent instance, kept
/// across scene loads like AudioManager. The overlay starts black, so the level fades in from it.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static LoadingScreen Instance;

    [Header("Fade Settings")]
    [SerializeField] private GameObject m_BlackScreen;
    [SerializeField] private CanvasGroup m_BlackScreenCanvasGroup;
    [SerializeField] private float m_FadeTime = 1f;

    [Header("Loading Indicator")]
    [SerializeField] private GameObject m_LoadingIndicator;

    private bool toBlack;
    private bool enable;
    private Coroutine fadeCoroutine;

    /// <summary>
    /// True fades the black overlay in, false fades it out; a new fade stops the running one and
    /// carries on from the current alpha.
    /// </summary>
    public bool ToBlack
    {
        get { return toBlack; }
        set
        {
            toBlack = value;

            if (fadeCoroutine != null)
            {
                StopCoroutine(fadeCoroutine);
            }
            fadeCoroutine = StartCoroutine(Fade(value));
        }
    }

    public bool Enable
    {
        get { return enable; }
        set
        {
            enable = value;
            m_LoadingIndicator.SetActive(value);
        }
    }

    private void Awake()
    {
        // Persist the manager across scenes
        DontDestroyOnLoad(gameObject);

        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }

        Instance = this;

        // The level starts behind a black screen; GameManager fades it out once loading ends.
        toBlack = true;
        m_BlackScreenCanvasGroup.alpha = 1f;
        m_BlackScreen.SetActive(true);
    }

    /// <summary>
    /// Steps the alpha towards 0 or 1 by Time.deltaTime / m_FadeTime each frame. The overlay is
    /// shown before fading in and hidden once faded out; it must not be this object, or hiding it
    /// would stop the coroutines here.
    /// </summary>
    private IEnumerator Fade(bool black)
    {
        float targetAlpha = black ? 1f : 0f;

        if (black)
        {
            m_BlackScreen.SetActive(true);
        }

        while (m_BlackScreenCanvasGroup.alpha != targetAlpha)
        {
            m_BlackScreenCanvasGroup.alpha = Mathf.MoveTowards(m_BlackScreenCanvasGroup.alpha, targetAlpha, Time.deltaTime / m_FadeTime);
            yield return null;
        }

        if (!black)
        {
            m_BlackScreen.SetActive(false);
        }

        fadeCoroutine = null;
    }
}
