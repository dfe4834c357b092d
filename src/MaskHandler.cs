/*
 * Each frame, while toggling is enabled, checks each mask slot the inventory marks as found for a
 * key press or a new controller axis push, and toggles that slot's mask. ToggleMask is public and
 * is also called by pickups. It first switches off any other mask marked on, then flips the chosen
 * slot and calls MaskOn or MaskOff on that slot's Mask component. Toggling through it therefore
 * leaves at most one mask on, with IsMaskOn holding each slot's state.
 */
using UnityEngine;

public class MaskHandler : MonoBehaviour
{
    public bool CanToggle { get => m_CanToggle; set => m_CanToggle = value; }
    public bool[] IsMaskOn { get => m_IsMaskOn; set => m_IsMaskOn = value; }

    [Header("Masks Settings")] 
    [SerializeField] private GameObject[] m_MaskObjects;

    [Header("Input")] 
    [SerializeField] private KeyCode[] m_ToggleMaskKeys =
    {
        KeyCode.Alpha1,
        KeyCode.Alpha2,
        KeyCode.Alpha3
    };
    [SerializeField] private string[] m_ToggleMaskAxes =
    {
        "DPadLeft",
        "DPadUp",
        "DPadRight"
    };
    [SerializeField] private bool[] togglePressed = new bool[3];
    [SerializeField] private bool[] toggleControllerPressed = new bool[3];
    [SerializeField] private float m_ControllerAxisPressMinimumValue = 0.5f;
    
    [Header("Toggle Settings")] 
    [SerializeField] private bool m_CanToggle;
    
    [Header("Mask Stats")] 
    [SerializeField] private bool[] m_IsMaskOn = new bool[3];

    private void Update()
    {
        if (m_CanToggle)
        {
            HandleToggleMask();
        }
    }

    private void HandleToggleMask()
    {
        // Slot i indexes MasksFound and the key, axis and pressed arrays in parallel, so each of
        // them needs at least as many entries as togglePressed.
        for (int i = 0; i < togglePressed.Length; i++)
        {
            if (InventoryManager.Instance.MasksFound[i])
            {
                togglePressed[i] = Input.GetKeyDown(m_ToggleMaskKeys[i]);
                bool wasControllerPressed = toggleControllerPressed[i];
                // Cleared first so that if GetAxis throws for an axis not defined in the Input
                // Manager, the empty catch leaves this slot reading as not pressed.
                toggleControllerPressed[i] = false;
                try
                {
                    // GetAxis is level-based, not edge-based, so the last reading is kept and only
                    // the frame the pad passes 0.5 toggles the mask.
                    toggleControllerPressed[i] = Input.GetAxis(m_ToggleMaskAxes[i]) > m_ControllerAxisPressMinimumValue;
                }
                catch
                {
                }
                
                // Keyboard and controller are ORed, so pressing both in the same frame toggles the
                // mask only once.
                if (togglePressed[i] || (toggleControllerPressed[i] && !wasControllerPressed))
                {
                    ToggleMask(i);
                }
            }
        }
    }

    public void ToggleMask(int index)
    {
        for (int i = 0; i < m_MaskObjects.Length; i++)
        {
            if (i != index)
            {
                if (m_IsMaskOn[i])
                {
                    m_IsMaskOn[i] = false;
                    m_MaskObjects[i].GetComponent<Mask>().MaskOff();
                }
            }
        }
        // Example: with mask 0 on, ToggleMask(1) turns 0 off and 1 on; calling ToggleMask(1) again
        // finds no other mask on and turns 1 off, leaving none on.
        m_IsMaskOn[index] = !m_IsMaskOn[index];
        var mask = m_MaskObjects[index].GetComponent<Mask>();
        if (m_IsMaskOn[index])
        {
            mask.MaskOn();
        }
        else
        {
            mask.MaskOff();
        }
    }
}
