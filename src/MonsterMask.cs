/*
 * Extends Mask so that putting it on shows, and taking it off hides, the listed renderers. The
 * base Mask behaviour runs first, and the renderer change follows after m_WaitEffectTime seconds.
 */
using System.Collections;
using UnityEngine;

public class MonsterMask : Mask
{
    [Header("Monster Mask Settings")]
    [SerializeField] private Renderer[] m_MonsterRenderers;
    [SerializeField] private float m_WaitEffectTime = 0.6f;

    public override void MaskOn()
    {
        base.MaskOn();

        EnableMonsterMask();
    }

    public override void MaskOff()
    {
        base.MaskOff();

        DisableMonsterMask();
    }

    void EnableMonsterMask()
    {
        // With no renderers listed, no coroutine is started at all.
        if (m_MonsterRenderers.Length == 0)
            return;

        StartCoroutine(WaitForEffect(true));
    }

    void DisableMonsterMask()
    {
        if (m_MonsterRenderers.Length == 0)
            return;

        StartCoroutine(WaitForEffect(false));
    }

    IEnumerator WaitForEffect(bool effectActive)
    {
        // Renderers keep their old state for this delay, 0.6 seconds by default, before all switch
        // together.
        yield return new WaitForSeconds(m_WaitEffectTime);
        foreach (var monster in m_MonsterRenderers)
        {
            monster.enabled = effectActive;
        }
    }
}
