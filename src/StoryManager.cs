using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the level's story panels in sequence; only one instance is kept through the static
/// Instance.
/// </summary>
public class StoryManager : MonoBehaviour
{
    public static StoryManager Instance;

    [Header("Story Settings")]
    [SerializeField] private List<StoryElement> m_StoryElements;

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

    public void EnableStoryUI(int index)
    {
        StartCoroutine(PlayStory(index));
    }

    /// <summary>
    /// Shows each element for its Duration from the given index on, up to the one marked last; the
    /// first element freezes the player (without the pause menu) and the end of the last frees them.
    /// </summary>
    IEnumerator PlayStory(int index)
    {
        for (int i = index; i < m_StoryElements.Count; i++)
        {
            StoryElement element = m_StoryElements[i];

            if (element.IsFirstStoryElement)
            {
                GameManager.Instance.ToggleCharacterBehaviours(false);
            }

            element.StoryUI.SetActive(true);
            yield return new WaitForSeconds(element.Duration);
            element.StoryUI.SetActive(false);

            if (element.IsLastStoryElement)
            {
                GameManager.Instance.ToggleCharacterBehaviours(true);
                yield break;
            }
        }
    }
}
