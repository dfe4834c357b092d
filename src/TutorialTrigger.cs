/*
 * Asks TutorialManager to show the tutorial at the configured index, then disables the trigger.
 */
using UnityEngine;

public class TutorialTrigger : Trigger
{
    [Header("Tutorial Settings")]
    [SerializeField] private int m_TutorialIndex;

    public override void TriggerAction()
    {
        SetCurrentTutorial();
        base.TriggerAction();
    }

    private void SetCurrentTutorial()
    {
        TutorialManager.Instance.EnableTutorialUI(m_TutorialIndex);
    }
}
