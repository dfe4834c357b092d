/*
 * StoryElement holds one story screen's UI, display time and first/last flags; StoryTrigger asks
 * StoryManager to show the story at its index, then disables itself.
 */
using UnityEngine;

[System.Serializable]
public class StoryElement
{
    public GameObject StoryUI;
    public float Duration;
    public bool IsFirstStoryElement;
    public bool IsLastStoryElement;
}

public class StoryTrigger : Trigger
{
    [Header("Story Settings")]
    [SerializeField] private int m_StoryIndex;

    public override void TriggerAction()
    {
        SetCurrentStoryElement();
        base.TriggerAction();
    }

    private void SetCurrentStoryElement()
    {
        StoryManager.Instance.EnableStoryUI(m_StoryIndex);
    }
}
