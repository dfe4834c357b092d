using UnityEngine;
using TMPro;

/// <summary>
/// Holds the player's items, what has been found and the gold, and keeps the inventory UI in step
/// with them; only one instance is kept through the static Instance.
/// </summary>
public class InventoryManager : MonoBehaviour
{
    public static InventoryManager Instance;

    //Items
    [Header("Items")]
    [SerializeField] private Weapon m_Weapon;
    [SerializeField] private Flashlight m_Flashlight;
    [SerializeField] private MaskHandler m_MaskHandler;

    public Weapon Weapon => m_Weapon;
    public Flashlight Flashlight => m_Flashlight;
    public MaskHandler MaskHandler => m_MaskHandler;

    //Found
    [Header("Found")]
    [SerializeField] private bool m_WeaponFound;
    public bool WeaponFound
    {
        get { return m_WeaponFound; }
        set { m_WeaponFound = value; }
    }

    [SerializeField] private bool m_FlashlightFound;
    public bool FlashlightFound
    {
        get { return m_FlashlightFound; }
        set { m_FlashlightFound = value; }
    }

    // Same order as MaskHandler's masks: Monster, Story, Level.
    [SerializeField] private bool[] m_MasksFound = new bool[3];
    public bool[] MasksFound => m_MasksFound;

    //Gold
    [Header("Gold")]
    [SerializeField] private int m_TotalGoldAmount;
    public int TotalGoldAmount
    {
        get { return m_TotalGoldAmount; }
        set { m_TotalGoldAmount = value; }
    }

    //UI
    [Header("Items UI")]
    [SerializeField] private GameObject[] m_ItemsUI;
    [SerializeField] private GameObject[] m_ItemsOutlines;

    [Header("Masks UI")]
    [SerializeField] private GameObject[] m_MasksUI;
    [SerializeField] private GameObject[] m_MasksOutlines;

    [Header("Texts")]
    [SerializeField] private TextMeshProUGUI m_MagazineAmmoText;
    [SerializeField] private TextMeshProUGUI m_ReserveAmmoText;
    [SerializeField] private TextMeshProUGUI m_GoldText;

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

    public void UpdateAmmoTexts()
    {
        m_MagazineAmmoText.text = m_Weapon.CurrentAmmoInMagazine.ToString();
        m_ReserveAmmoText.text = m_Weapon.CurrentReserveAmmo.ToString();
    }

    public void UpdateGoldText()
    {
        m_GoldText.text = m_TotalGoldAmount.ToString();
    }

    /// <summary>
    /// Shows the UI of a found item: flashlight 1, weapon 2.
    /// </summary>
    public void EnableItemsUI(int index)
    {
        m_ItemsUI[index].SetActive(true);
    }

    /// <summary>
    /// Outlines an item's UI while it is out: flashlight 0, weapon 1.
    /// </summary>
    public void EnableItemsOutline(int index, bool enable)
    {
        m_ItemsOutlines[index].SetActive(enable);
    }

    /// <summary>
    /// Shows the UI of a found mask, by mask type: Monster 0, Story 1, Level 2.
    /// </summary>
    public void EnableMaskUI(int index)
    {
        m_MasksUI[index].SetActive(true);
    }

    /// <summary>
    /// Outlines a mask's UI while it is worn, by mask type.
    /// </summary>
    public void EnableMaskOutline(int index, bool enable)
    {
        m_MasksOutlines[index].SetActive(enable);
    }
}
