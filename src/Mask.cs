/*
 * Base for wearable masks. MaskOn and MaskOff each cancel any running transition and start a new
 * one. The transition locks the mask handler's toggling, shows an overlay panel and sets the
 * animator bool. Halfway through, it switches the post-process object and this mask type's
 * inventory outline; after the full time, it hides the panel and unlocks toggling. Subclasses
 * override the two methods and call base to add their own effects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class Mask : MonoBehaviour
{
    /// <summary>
    /// Cast to int for the outline index, so declaration order matters: Monster is 0, Story 1 and
    /// Level 2.
    /// </summary>
    enum MaskType
    {
        Monster,
        Story,
        Level
    }
    [Header("Mask Settings")]
    [SerializeField] private MaskType m_MaskType;
    [SerializeField] private MaskHandler m_MaskHandler;

    [SerializeField] private string m_MaskOnBoolName = "On";
    [SerializeField] private float m_AnimationTime = 0.5f;
    [SerializeField] private float m_MaskOnAnimationTime = 1.2f;

    [Header("Animations")]
    [SerializeField] private Animator m_MaskAnimator;

    [Header("Effects")]
    [SerializeField] private GameObject m_MaskOnPanel;
    [SerializeField] private GameObject m_MaskPostProcess;

    [Header("Settings")]
    private Coroutine currentCoroutine;

    public virtual void MaskOn()
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }

        currentCoroutine = StartCoroutine(MaskCoroutine(true));
    }

    public virtual void MaskOff()
    {
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }

        currentCoroutine = StartCoroutine(MaskCoroutine(false));
    }

    IEnumerator MaskCoroutine(bool on)
    {
        // Handler toggling stays locked for the full animation. If a transition is cancelled, the
        // replacement unlocks it when it finishes.
        m_MaskHandler.CanToggle = false;

        m_MaskOnPanel.SetActive(true);
        m_MaskAnimator.SetBool(m_MaskOnBoolName, on);

        // The time is split in halves so the visual switch happens mid-animation. With 1.2 s, the
        // post-process and outline flip at 0.6 s and the panel closes at 1.2 s.
        yield return new WaitForSeconds(m_MaskOnAnimationTime / 2);

        m_MaskPostProcess.SetActive(on);
        InventoryManager.Instance.EnableMaskOutline(((int)m_MaskType), on);

        yield return new WaitForSeconds(m_MaskOnAnimationTime / 2);

        m_MaskOnPanel.SetActive(false);

        m_MaskHandler.CanToggle = true;
    }
}
