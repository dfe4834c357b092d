/*
 * Mask that, besides the base transition, hides a set of level objects after a delay when put on
 * and shows them again when taken off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelMask : Mask
{
    [Header("Level Mask Settings")]
    [SerializeField] private GameObject[] m_LevelPartsToDisable;
    [SerializeField] private float m_WaitEffectTime = 0.6f;

    public override void MaskOn()
    {
        base.MaskOn();
        EnableLevelMask();
    }

    public override void MaskOff()
    {
        base.MaskOff();
        DisableLevelMask();
    }

    void EnableLevelMask()
    {
        // An empty list skips the coroutine entirely.
        if (m_LevelPartsToDisable.Length == 0)
            return;

        StartCoroutine(WaitForEffect(true));
    }

    void DisableLevelMask()
    {
        if (m_LevelPartsToDisable.Length == 0)
            return;

        StartCoroutine(WaitForEffect(false));
    }

    /// <summary>
    /// With the default values, the 0.6 s wait matches half of the base mask's 1.2 s animation, the
    /// point where the post-process switches. These coroutines are not cancelled by the next
    /// toggle, so after a quick on and off, whichever finishes last sets the parts.
    /// </summary>
    IEnumerator WaitForEffect(bool effectActive)
    {
        yield return new WaitForSeconds(m_WaitEffectTime);

        foreach (GameObject part in m_LevelPartsToDisable)
        {
            part.SetActive(!effectActive);
        }
    }
}
