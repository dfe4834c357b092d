/*
 * Decides on player entry whether this trigger fires a jumpscare, using shared EnemyManager
 * counters. A jumpscare is forced once the jumpscares still needed reach the number of triggers
 * left. If it fires, a timed flash, sound and enemy pop-in plays before the trigger disables
 * itself.
 */
using System.Collections;
using UnityEngine;

public class JumpscareTrigger : Trigger
{
    [Header("Jumpscare Settings")]
    [SerializeField] private int m_JumpscareIndex;
    [SerializeField] private float m_JumpscareEffectTime = 0.2f;
    [SerializeField] private float m_DespawnTime = 1.5f;
    [SerializeField] private GameObject m_JumpascarePanel;
    [SerializeField] private AudioClip m_JumpscareClip;

    private bool jumpscareStarted = false;

    public override void TriggerAction()
    {
        // If no jumpscare fires, the base is never called and the object stays active, but
        // Trigger's own flag still blocks another run.
        if (jumpscareStarted)
        {
            return;
        }

        EnemyManager.Instance.TriggersLeft--;

        int remJumpscares = EnemyManager.Instance.MinJumpscares - EnemyManager.Instance.JumpscaresDone;

        // For example, with a minimum of 3, 1 done and 2 triggers left after the decrement, 2 >= 2
        // forces it; with 5 triggers left the chance is 2/5 = 0.4.
        if (remJumpscares >= EnemyManager.Instance.TriggersLeft)
        {
            StartJumpscare();
        }
        else
        {
            float percentage = (float)remJumpscares / EnemyManager.Instance.TriggersLeft;
            if (Random.value <= percentage)
            {
                StartJumpscare();
            }
        }
    }

    private void StartJumpscare()
    {
        jumpscareStarted = true;
        EnemyManager.Instance.JumpscaresDone++;
        SetJumpscare();
    }

    private void SetJumpscare()
    {

        StartCoroutine(WaitForJumpscareEnd());
    }

    /// <summary>
    /// With the default 0.2 s effect time, each half step is 0.1 s, so the sequence takes about 0.2
    /// + 1.5 + 0.2 = 1.9 s in total.
    /// </summary>
    private IEnumerator WaitForJumpscareEnd()
    {
        m_JumpascarePanel.SetActive(true);
        yield return new WaitForSeconds(m_JumpscareEffectTime / 2);
        if (AudioManager.Instance != null)
        {
            AudioManager.Instance.SetAudioClip(AudioManager.Instance.JumpscareAudioSource, m_JumpscareClip);
            AudioManager.Instance.PlaySound(AudioManager.Instance.JumpscareAudioSource);
        }
        EnemyManager.Instance.EnableEnemyJumpscare(m_JumpscareIndex, true);
        yield return new WaitForSeconds(m_JumpscareEffectTime / 2);
        m_JumpascarePanel.SetActive(false);

        yield return new WaitForSeconds(m_DespawnTime);

        m_JumpascarePanel.SetActive(true);
        yield return new WaitForSeconds(m_JumpscareEffectTime / 2);
        EnemyManager.Instance.EnableEnemyJumpscare(m_JumpscareIndex, false);
        yield return new WaitForSeconds(m_JumpscareEffectTime / 2);
        m_JumpascarePanel.SetActive(false);

        // Deactivation comes last because disabling the GameObject would stop this coroutine
        // partway through.
        base.TriggerAction();
    }
}
