using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records what the player found, triggered and reached during the run, stores it with the player
/// and enemy stats when a checkpoint is reached, and restores it at the level's start; only one
/// instance is kept through the static Instance.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager Instance;

    //Level
    [Header("Level Objects")]
    [SerializeField] private GameObject[] m_Pickups;
    [SerializeField] private Trigger[] m_Triggers;
    /// <summary>
    /// Listed in the order the player reaches them: the last one saved is the current checkpoint.
    /// </summary>
    [SerializeField] private CheckPointTrigger[] m_CheckPoints;
    [SerializeField] private Transform m_Player;

    //Player
    [Header("Player Data")]
    [SerializeField] private string m_GoldData = "Gold";
    [SerializeField] private string m_AmmoInMagazineData = "AmmoInMagazine";
    [SerializeField] private string m_ReserveAmmoData = "ReserveAmmo";
    [SerializeField] private string m_WeaponFoundData = "WeaponFound";
    [SerializeField] private string m_FlashlightFoundData = "FlashlightFound";
    [SerializeField] private string m_MaskFoundData = "MaskFound";
    [SerializeField] private string m_PlayTimeData = "PlayTime";
    [SerializeField] private string m_DeathsData = "Deaths";

    //Enemy
    [Header("Enemy Data")]
    [SerializeField] private string m_EnemyRiskActiveData = "EnemyRiskActive";
    [SerializeField] private string m_EnemyRiskData = "EnemyRisk";
    [SerializeField] private string m_JumpscaresDoneData = "JumpscaresDone";
    [SerializeField] private string m_TriggersLeftData = "TriggersLeft";

    //UI
    [Header("UI Management")]
    [SerializeField] private int m_FlashlightItemIndex = 1;
    [SerializeField] private int m_WeaponItemIndex = 2;

    // What this run has found, triggered and reached; only stored when a checkpoint saves.
    private List<GameObject> foundPickups = new List<GameObject>();
    private List<Trigger> triggeredTriggers = new List<Trigger>();
    private List<CheckPointTrigger> reachedCheckPoints = new List<CheckPointTrigger>();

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

    void Start()
    {
        LoadGame();
    }

    //Recording
    public void UpdateTriggers(Trigger trigger)
    {
        triggeredTriggers.Add(trigger);
    }

    /// <summary>
    /// The given checkpoint becomes the current one and every other reached checkpoint is cleared.
    /// </summary>
    public void UpdateCheckPoints(CheckPointTrigger checkPoint)
    {
        reachedCheckPoints.Add(checkPoint);

        foreach (CheckPointTrigger reached in reachedCheckPoints)
        {
            reached.CurrentCheckpoint = reached == checkPoint;
        }
    }

    public void UpdateFoundPickups(GameObject pickup)
    {
        foundPickups.Add(pickup);
    }

    //Saving
    public void SavePickups()
    {
        foreach (GameObject pickup in foundPickups)
        {
            SaveSystem.Save(pickup.name, 1);
        }
    }

    public void SaveTriggers()
    {
        foreach (Trigger trigger in triggeredTriggers)
        {
            SaveSystem.Save(trigger.name, 1);
        }
    }

    public void SavePlayerStats()
    {
        InventoryManager inventory = InventoryManager.Instance;

        SaveSystem.Save(m_GoldData, inventory.TotalGoldAmount);
        SaveSystem.Save(m_AmmoInMagazineData, inventory.Weapon.CurrentAmmoInMagazine);
        SaveSystem.Save(m_ReserveAmmoData, inventory.Weapon.CurrentReserveAmmo);
        SaveSystem.Save(m_WeaponFoundData, inventory.WeaponFound ? 1 : 0);
        SaveSystem.Save(m_FlashlightFoundData, inventory.FlashlightFound ? 1 : 0);

        // One key a mask, e.g. "MaskFound0" to "MaskFound2".
        for (int i = 0; i < inventory.MasksFound.Length; i++)
        {
            SaveSystem.Save(m_MaskFoundData + i, inventory.MasksFound[i] ? 1 : 0);
        }

        SaveSystem.SaveSpecial(m_PlayTimeData, GameManager.Instance.GetPlayTime());
    }

    public void SaveEnemyStats()
    {
        SaveSystem.Save(m_EnemyRiskActiveData, EnemyManager.Instance.EnemyRiskActive ? 1 : 0);
        SaveSystem.Save(m_EnemyRiskData, EnemyManager.Instance.EnemyRisk);
        SaveSystem.Save(m_JumpscaresDoneData, EnemyManager.Instance.JumpscaresDone);
        SaveSystem.Save(m_TriggersLeftData, EnemyManager.Instance.TriggersLeft);
    }

    //Loading
    /// <summary>
    /// Deaths are loaded in any case, as GameManager saves them on each defeat; the rest only when
    /// a checkpoint was saved. Either way GameManager then ends the loading.
    /// </summary>
    void LoadGame()
    {
        GameManager.Instance.Deaths = SaveSystem.Load(m_DeathsData);

        CheckPointTrigger currentCheckPoint = null;
        foreach (CheckPointTrigger checkPoint in m_CheckPoints)
        {
            if (SaveSystem.Load(checkPoint.name) == 1)
            {
                checkPoint.gameObject.SetActive(false);
                currentCheckPoint = checkPoint;
            }
        }

        if (currentCheckPoint != null)
        {
            LoadLevelObjects();
            m_Player.position = currentCheckPoint.transform.position;
            LoadPlayerStats();
            LoadEnemyStats();
        }

        GameManager.Instance.CheckSceneLoadingEnd(true);
    }

    /// <summary>
    /// Hides only what a checkpoint stored, so pickups and triggers used after it come back.
    /// </summary>
    void LoadLevelObjects()
    {
        foreach (GameObject pickup in m_Pickups)
        {
            if (SaveSystem.Load(pickup.name) == 1)
            {
                pickup.SetActive(false);
            }
        }

        foreach (Trigger trigger in m_Triggers)
        {
            if (SaveSystem.Load(trigger.name) == 1)
            {
                trigger.gameObject.SetActive(false);
            }
        }
    }

    void LoadPlayerStats()
    {
        InventoryManager inventory = InventoryManager.Instance;

        inventory.TotalGoldAmount = SaveSystem.Load(m_GoldData);
        inventory.Weapon.CurrentAmmoInMagazine = SaveSystem.Load(m_AmmoInMagazineData);
        inventory.Weapon.CurrentReserveAmmo = SaveSystem.Load(m_ReserveAmmoData);
        inventory.UpdateGoldText();
        inventory.UpdateAmmoTexts();

        inventory.WeaponFound = SaveSystem.Load(m_WeaponFoundData) == 1;
        if (inventory.WeaponFound)
        {
            inventory.EnableItemsUI(m_WeaponItemIndex);
        }

        inventory.FlashlightFound = SaveSystem.Load(m_FlashlightFoundData) == 1;
        if (inventory.FlashlightFound)
        {
            inventory.EnableItemsUI(m_FlashlightItemIndex);
        }

        for (int i = 0; i < inventory.MasksFound.Length; i++)
        {
            inventory.MasksFound[i] = SaveSystem.Load(m_MaskFoundData + i) == 1;
            if (inventory.MasksFound[i])
            {
                inventory.EnableMaskUI(i);
            }
        }

        // SetPlayTime stops the count; CheckSceneLoadingEnd starts it again.
        GameManager.Instance.SetPlayTime(SaveSystem.LoadSpecial(m_PlayTimeData));
    }

    void LoadEnemyStats()
    {
        EnemyManager.Instance.EnemyRiskActive = SaveSystem.Load(m_EnemyRiskActiveData) == 1;
        EnemyManager.Instance.EnemyRisk = SaveSystem.Load(m_EnemyRiskData);
        if (EnemyManager.Instance.EnemyRiskActive)
        {
            EnemyManager.Instance.UpdateEnemyRiskUI();
        }

        EnemyManager.Instance.JumpscaresDone = SaveSystem.Load(m_JumpscaresDoneData);
        EnemyManager.Instance.TriggersLeft = SaveSystem.Load(m_TriggersLeftData);
    }
}
