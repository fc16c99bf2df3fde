/*
 * Keeps the player's persistent progress in one lazily created PlayerData object and mirrors it to
 * a JSON save under Application.persistentDataPath. SaveGame copies the live fields into a
 * SaveFile and writes it to disk. LoadGame reads that file back, and ApplySaveFile copies a
 * SaveFile onto the live fields. Ability charges live in two enum-keyed dictionaries that
 * Initialize fills with zeros, while saving and applying use four fixed keys. When the save is
 * missing or unreadable, defaults are written to disk before anything is returned.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.SocialPlatforms;

/// <summary>
/// A flat snapshot for JsonUtility. The charge dictionaries are stored in it as four separate
/// counts.
/// </summary>
[Serializable]
public class SaveFile
{
    /// <summary>
    /// These initializers are the values a new snapshot holds before fields are copied in.
    /// </summary>
    public float sfxVolume = 1;
    public float musicVolume = 1;

    public int coins;

    public int totalCoins;
    public int totalAltitude;
    public int maxAltitude;
    public int totalEnemiesSlain;
    public int totalSpentCoins;
    public int totalPlaySessions;

    public int boostUses;
    public int hazardSwordUses;
    public int hittedTimes;

    public int currentSkin;
    public List<int> boughtSkins = new List<int>();
    public int tickets;
    public bool showTuto = true;

    public int currentType1Challenge;
    public int currentType1ChallengeProgress;
    public int currentType2Challenge;
    public int currentType2ChallengeProgress;
    public int currentType3Challenge;
    public int currentType3ChallengeProgress;

    public int boostQuantity;
    public int magnetQuantity;
    public int shieldQuantity;
    public int extraLifeQuantity;

    public int lastTimeStamp;
    /// <summary>
    /// Defaults to 1, and ApplySaveFile also raises any lower value to 1.
    /// </summary>
    public float multiplier = 1;
}

/// <summary>
/// The live progress, shared through the static Instance, so it persists across scene loads for the
/// whole session.
/// </summary>
public class PlayerData
{
    static PlayerData instance;

    public IAchievement[] achievementsRetrieved;

    public int numberOfPlays;
    /// <summary>
    /// TimeCounter adds to this every frame; it is not written to the save.
    /// </summary>
    public float totalGameTime;

    public int altitude;
    public int coins, totalCoins = 0, totalAltitude = 0, maxAltitude = 0, totalEnemiesSlain= 0, totalSpentCoins = 0, totalPlaySessions = 0, boostUses=0, hittedTimes = 0;

    public float multiplier = 1;
    public int currentSkin = 0, tickets;
    public bool showTuto = true;
    public List<int> boughtSkins = new List<int>();

    public int currentType1Challenge, currentType1ChallengeProgress, currentType2Challenge, currentType2ChallengeProgress, currentType3Challenge, currentType3ChallengeProgress;

    //AbilitiesVariables
    public Dictionary<ActiveType, int> activeQuantity = new Dictionary<ActiveType, int>();
    /// <summary>
    /// Both charge dictionaries must hold a key before SaveGame reads it or an ability spends it.
    /// Initialize or ApplySaveFile add the keys.
    /// </summary>
    public Dictionary<PassiveSkills, int> passiveQuantity = new Dictionary<PassiveSkills, int>();
    public PassiveSkills typeOfPassive = PassiveSkills.NoPassive;
    public ActiveType activeAbility;

    public int lastTimeStamp;


    public static PlayerData Instance
    {
        get
        {
            // Created on first access. The null-coalescing assignment does no locking.
            return instance ?? (instance = new PlayerData());
        }
    }

    public bool authError;

    /// <summary>
    /// Serializes the live Instance. The Boost, Magnet, Shield and ExtraLife indexers throw
    /// KeyNotFoundException if those keys were never added.
    /// </summary>
    public void SaveGame()
    {
        SaveFile data = new SaveFile
        {
            coins = PlayerData.Instance.coins,
            totalAltitude = Instance.totalAltitude,
            totalCoins = Instance.totalCoins,
            totalEnemiesSlain = Instance.totalEnemiesSlain,
            totalSpentCoins = Instance.totalSpentCoins,
            totalPlaySessions = Instance.totalPlaySessions,
            boostUses = Instance.boostUses,
            hittedTimes = Instance.hittedTimes,
            currentSkin = Instance.currentSkin,
            boughtSkins = Instance.boughtSkins,
            tickets = Instance.tickets,
            showTuto = Instance.showTuto,

            currentType1Challenge = Instance.currentType1Challenge,
            currentType1ChallengeProgress = Instance.currentType1ChallengeProgress,
            currentType2Challenge = Instance.currentType2Challenge,
            currentType2ChallengeProgress = Instance.currentType2ChallengeProgress,
            currentType3Challenge = Instance.currentType3Challenge,
            currentType3ChallengeProgress = Instance.currentType3ChallengeProgress,

            maxAltitude = PlayerData.Instance.maxAltitude,

            boostQuantity = Instance.activeQuantity[ActiveType.Boost],
            magnetQuantity = Instance.activeQuantity[ActiveType.Magnet],
            shieldQuantity = Instance.passiveQuantity[PassiveSkills.Shield],
            extraLifeQuantity = Instance.passiveQuantity[PassiveSkills.ExtraLife],

            lastTimeStamp = Instance.lastTimeStamp,

            multiplier = Instance.multiplier,
        };

        // Save data to disk 
        if(File.Exists(Application.persistentDataPath + "/SliceAndRise.sg"))
        {
            // The old file is deleted first, and then the whole JSON is written in one call.
            File.Delete(Application.persistentDataPath + "/SliceAndRise.sg");
        }
        File.WriteAllText(Application.persistentDataPath + "/SliceAndRise.sg", JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Copies a snapshot onto this object. A null snapshot leaves everything unchanged.
    /// </summary>
    public void ApplySaveFile(SaveFile sf)
    {
        if (sf == null)
            return;

        coins = sf.coins;
        totalCoins = sf.totalCoins;
        totalAltitude = sf.totalAltitude;
        totalEnemiesSlain = sf.totalEnemiesSlain;
        totalSpentCoins = sf.totalSpentCoins;
        totalPlaySessions = sf.totalPlaySessions;
        boostUses = sf.boostUses;
        hittedTimes = sf.hittedTimes;
        currentSkin = sf.currentSkin;
        // The list reference itself is taken over, so the live list and the snapshot's list are
        // the same object.
        boughtSkins = sf.boughtSkins;
        maxAltitude = sf.maxAltitude;
        tickets = sf.tickets;
        showTuto = sf.showTuto;
        lastTimeStamp = sf.lastTimeStamp;
        multiplier = sf.multiplier;
        // For example, a save holding 0 or 0.5 is read as 1.
        if (multiplier < 1)
            multiplier = 1;

        currentType1Challenge = sf.currentType1Challenge;
        currentType1ChallengeProgress = sf.currentType1ChallengeProgress;
        currentType2Challenge = sf.currentType2Challenge;
        currentType2ChallengeProgress = sf.currentType2ChallengeProgress;
        currentType3Challenge = sf.currentType3Challenge;
        currentType3ChallengeProgress = sf.currentType3ChallengeProgress;

        // Indexer assignment adds missing keys and overwrites existing ones, so this works on
        // empty dictionaries too.
        activeQuantity[ActiveType.Boost] = sf.boostQuantity;
        activeQuantity[ActiveType.Magnet] = sf.magnetQuantity;
        passiveQuantity[PassiveSkills.Shield] = sf.shieldQuantity;
        passiveQuantity[PassiveSkills.ExtraLife] = sf.extraLifeQuantity;
    }

    /// <summary>
    /// Returns the parsed snapshot without applying it. Only the no-file path applies one itself,
    /// and it then returns null.
    /// </summary>
    public SaveFile LoadGame()
    {
        if (File.Exists(Application.persistentDataPath + "/SliceAndRise.sg"))
        {
            // Read Json
            string json = File.ReadAllText(Application.persistentDataPath + "/SliceAndRise.sg");
            SaveFile tmp;

            try
            {
                // Malformed JSON can throw, and the catch turns that into the same null case.
                tmp = JsonUtility.FromJson<SaveFile>(json);
            } catch
            {
                tmp = null;
            }

            if (tmp == null)
            {
                Debug.Log("Error: Corrupted data");
                
                // Initialize adds zero counts with Add, which throws on an existing key, so this
                // path needs the dictionaries to still be empty.
                Initialize();
                SaveGame();
                // The recursive call reads the file just written from defaults, so it returns a
                // parsed snapshot.
                tmp = LoadGame();
            }

            return tmp;
        }

        // First run: defaults are created, written, read back and applied. The caller then gets
        // null, which ApplySaveFile ignores.
        Initialize();
        SaveGame();
        ApplySaveFile(LoadGame());

        return null;
    }

    public void Initialize()
    {
        foreach (ActiveType activeType in Enum.GetValues(typeof(ActiveType)))
        {
            activeQuantity.Add(activeType, 0);
        }
        foreach (PassiveSkills passiveSkill in Enum.GetValues(typeof(PassiveSkills)))
        {
            passiveQuantity.Add(passiveSkill, 0);
        }

        // Skin 0 is owned from the start, matching currentSkin's default of 0.
        boughtSkins.Add(0);
    }
}
