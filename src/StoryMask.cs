/*
 * Extends Mask so that putting it on activates, and taking it off deactivates, a set of story
 * overlay UI objects. The base Mask behaviour runs first, and the overlays change after
 * m_WaitEffectTime seconds.
 */
using System.Collections;
using UnityEngine;

public class StoryMask : Mask
{
    [Header("Story Mask Settings")]
    [SerializeField] GameObject[] m_OverlayStoryUIs;
    [SerializeField] float m_WaitEffectTime = 0.6f;

    public override void MaskOn()
    {
        base.MaskOn();

        EnableStoryMask();
    }

    public override void MaskOff()
    {
        base.MaskOff();

        DisableStoryMask();
    }

    void EnableStoryMask()
    {
        if (m_OverlayStoryUIs.Length == 0)
            return;

        StartCoroutine(WaitForEffect(true));
    }

    void DisableStoryMask()
    {
        // An empty overlay list skips the coroutine entirely.
        if (m_OverlayStoryUIs.Length == 0)
            return;

        StartCoroutine(WaitForEffect(false));
    }

    IEnumerator WaitForEffect(bool effectActive)
    {
        // Overlays keep their previous state for this delay, 0.6 seconds by default, then all
        // switch at once.
        yield return new WaitForSeconds(m_WaitEffectTime);
        foreach (var uiOverlay in m_OverlayStoryUIs)
        {
            uiOverlay.SetActive(effectActive);
        }
    }
}
