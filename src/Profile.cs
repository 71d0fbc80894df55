/*
 * Holds one player's saved progress: difficulty, experience, passed and played levels, met mobs,
 * unlocked tower and skill upgrades, per-level best experience and blocked game actions. Fields
 * marked JsonProperty are the persisted state; at runtime experience lives in obscured ints, which
 * the serialization callbacks mirror into plain ints. Update picks a level from the game state,
 * rebuilds the tower tree and skill list from it, reapplies the stored upgrades and refreshes game
 * event actions. Unlock methods record an upgrade and apply it at once, while the Reset methods
 * refund costs, clear records and run Update again.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// OptIn means Json.NET writes only members marked JsonProperty, so the obscured experience fields
/// and the properties stay out of the saved data.
/// </summary>
[JsonObject(MemberSerialization.OptIn)]
[Serializable]
public class Profile : IComparable<Profile> {
    #region Constants
    /// <summary>
    /// Upper bound on the experience ReceiveExperience can record or award for a single level;
    /// incoming amounts are clamped to 0..3.
    /// </summary>
    public const int MAX_EXP_PER_LEVEL = 3;
    /// <summary>
    /// Value the ExperiencePoints setter stores in place of any assigned amount while
    /// MainSettings.InfiniteExp is set.
    /// </summary>
    public const int MAX_EXP = 999;
    #endregion


    #region Fields
    [JsonProperty]
    private DifficultyTypes difficultyType;
    /// <summary>
    /// Runtime reads and writes go through obscuredExperiencePoints; this plain field carries the
    /// value to and from saved data by way of the serialization callbacks.
    /// </summary>
    [JsonProperty]
    private int experiencePoints;
    [JsonProperty]
    private int totalGainedExperiencePoints;
    /// <summary>
    /// SetLastPassedLevel only moves this forward, while ResetPassedLevels sets it back to the
    /// starting entry; CurrentLevelInfo is derived from it.
    /// </summary>
    [JsonProperty]
    private LevelInfo lastPassedLevelInfo;
    [JsonProperty]
    private LevelInfo lastPlayedLevelInfo;

    /// <summary>
    /// Marked NonSerialized, so these are not written; OnDeserializedObject refills them from the
    /// plain ints after loading.
    /// </summary>
    [NonSerialized]
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt obscuredExperiencePoints;
    [NonSerialized]
    private CodeStage.AntiCheat.ObscuredTypes.ObscuredInt obscuredTotalGainedExpPoints;

    /// <summary>
    /// Rebuilt from SkillManager on each Update(LevelInfo), so it reflects the level passed to
    /// Update rather than accumulated unlocks.
    /// </summary>
    [JsonProperty]
    private List<SkillTypes> skillsList = new List<SkillTypes>();
    /// <summary>
    /// Upgrade type to pack level to the upgrade levels unlocked in that pack; UnlockTowerUpgrade
    /// adds each level once and UpgradeTowers reapplies all of them.
    /// </summary>
    [JsonProperty]
    private Dictionary<TowerUpgradeTypes, Dictionary<int, List<int>>> towerUpgradesDictionary = new Dictionary<TowerUpgradeTypes, Dictionary<int, List<int>>>();
    [JsonProperty]
    private Dictionary<SkillTypes, Dictionary<int, List<int>>> skillUpgradesDictionary = new Dictionary<SkillTypes, Dictionary<int, List<int>>>();
    /// <summary>
    /// Mob types in the order first unlocked, without duplicates; LastMetMob reads the last entry.
    /// </summary>
    [JsonProperty]
    private List<MobTypes> mobTypesList = new List<MobTypes>();
    /// <summary>
    /// Region to level number to the best experience recorded for that level, which caps what
    /// replaying it can award.
    /// </summary>
    [JsonProperty]
    private Dictionary<RegionTypes, Dictionary<int, int>> experienceDictionary = new Dictionary<RegionTypes, Dictionary<int, int>>();
    /// <summary>
    /// Event type to blocked action keys; BlockGameAction keeps each key at most once per event
    /// type.
    /// </summary>
    [JsonProperty]
    private Dictionary<GameEventTypes, List<string>> blockedActionsDictionary = new Dictionary<GameEventTypes, List<string>>();
    [JsonProperty]
    private long lastSyncTime;
    #endregion

    #region Properties
    /// <summary>
    /// Builds Android Java objects on every read, so it needs an Android player at runtime and
    /// repeats the lookups on each access; the objects are disposed after each read.
    /// </summary>
    public string UserUID {
        get {
            using (AndroidJavaClass adIdClass = new AndroidJavaClass("com.google.android.gms.ads.identifier.AdvertisingIdClient"))
            using (AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            using (AndroidJavaObject unityActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity"))
            using (AndroidJavaObject adInfoObject = adIdClass.CallStatic<AndroidJavaObject>("getAdvertisingIdInfo", unityActivity)) {
                return adInfoObject.Call<string>("getId");
            }
        }
    }

    public DifficultyTypes Difficulty {
        get {
            return difficultyType;
        }
        set {
            difficultyType = value;
        }
    }

    public int ExperiencePoints {
        get {
            return obscuredExperiencePoints;
        }
        // With InfiniteExp on, every assignment, including the constructor's zero and upgrade
        // refunds, stores MAX_EXP instead of the value.
        set {
            if (MainSettings.InfiniteExp) {
                obscuredExperiencePoints = MAX_EXP;
            } else {
                obscuredExperiencePoints = value;
            }
        }
    }

    public int TotalGainedExperiencePoints {
        get {
            return obscuredTotalGainedExpPoints;
        }
    }

    public LevelInfo LastPassedLevelInfo {
        get {
            return lastPassedLevelInfo;
        }
    }

    public LevelInfo LastPlayedLevelInfo {
        get {
            return lastPlayedLevelInfo;
        }
    }

    /// <summary>
    /// Computed on each read as the level RegionManager places after the last passed one.
    /// </summary>
    public LevelInfo CurrentLevelInfo {
        get {
            return RegionManager.GetNextLevelInfo(lastPassedLevelInfo);
        }
    }

    /// <summary>
    /// Returns TowerTree.DefaultTowerTree regardless of profile, so tower locks are whatever the
    /// last Update(LevelInfo) wrote into that tree.
    /// </summary>
    public TowerTree TowerTree {
        get {
            return TowerTree.DefaultTowerTree;
        }
    }

    public int UnlockedMobCount {
        get {
            return mobTypesList.Count;
        }
    }

    public bool HasTowerUpgrades {
        get {
            // Only pack 1, level 1 of each type is tested, so upgrades recorded in other packs or
            // levels alone do not make this true.
            bool result = false;
            foreach (TowerUpgradeTypes towerUpgradeType in Enum.GetValues(typeof(TowerUpgradeTypes))) {
                if (HasTowerUpgrade(towerUpgradeType, 1, 1)) {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }

    public bool HasSkillUpgrades {
        get {
            bool result = false;
            foreach (SkillTypes skillType in Enum.GetValues(typeof(SkillTypes))) {
                if (HasSkillUpgrade(skillType, 1, 1)) {
                    result = true;
                    break;
                }
            }

            return result;
        }
    }

    public MobTypes LastMetMob {
        get {
            // Falls back to Monster_Normal_M when no mob has been unlocked.
            return mobTypesList.Count > 0 ? mobTypesList[mobTypesList.Count - 1] : MobTypes.Monster_Normal_M;
        }
    }

    public static Profile GameMaster {
        get {
            // A new profile is built on every read; outside a test build it is the same as one
            // from the constructor.
            Profile profile = new Profile();
            if (Build.TestBuild) {
                profile.difficultyType = DifficultyTypes.Hard;
                // Goes through the setter, so InfiniteExp still yields MAX_EXP here.
                profile.ExperiencePoints = 0;
                profile.lastPassedLevelInfo = RegionManager.GetLastLevelInfo();
                profile.lastPlayedLevelInfo = RegionManager.GetFirstLevelInfo();

                foreach (MobTypes mobType in Enum.GetValues(typeof(MobTypes))) {
                    profile.UnlockMob(mobType);
                }
            }

            return profile;
        }
    }
    #endregion

    #region Methods
    public Profile() {
        difficultyType = DifficultyTypes.Hard;
        experiencePoints = 0;
        // Assigned through the setter after the plain field so the obscured value is set too; it
        // becomes MAX_EXP when InfiniteExp is on.
        this.ExperiencePoints = 0;
        totalGainedExperiencePoints = 0;
        obscuredTotalGainedExpPoints = 0;
        
        // Starting passed level is a level-0 entry in the first region; CurrentLevelInfo asks
        // RegionManager for the level after it.
        lastPassedLevelInfo = new LevelInfo(RegionManager.GetFirstRegionType(), 0, 0, string.Empty, Vector2.zero, 1, 1, 1, false, false, false);

        // The played level starts as a separate LevelInfo built from the passed one rather than
        // the same instance.
        lastPlayedLevelInfo = new LevelInfo(lastPassedLevelInfo);
    }

    [OnSerializing]
    void OnSerializingObject(System.Runtime.Serialization.StreamingContext context) {
        // Runs before writing so the saved plain ints carry the current obscured values.
        experiencePoints = obscuredExperiencePoints;
        totalGainedExperiencePoints = obscuredTotalGainedExpPoints;
    }

    [OnDeserialized]
    void OnDeserializedObject(System.Runtime.Serialization.StreamingContext context) {
        // Runs after loading so runtime reads, which go through the obscured fields, see the
        // stored values.
        obscuredExperiencePoints    = experiencePoints;
        obscuredTotalGainedExpPoints = totalGainedExperiencePoints;
    }

    // Main update. Use to validate method for the corresponding game state
    public void Update() {
        // Menus, result screens and any unlisted state use the last passed level; Loading and
        // Playing use the level last loaded by GameManager.
        switch (GameManager.CurrentGameState) {
            case GameManager.GameState.MainMenu:
            case GameManager.GameState.WinScreen:
            case GameManager.GameState.LoseScreen:
                UpdateAsLastPassedLevel();
                break;
            case GameManager.GameState.Loading:
            case GameManager.GameState.Playing:
                UpdateAsLastPlayedLevel();
                break;
            default:
                UpdateAsLastPassedLevel();
                break;
        }
    }

    // Main update method. Validates all available game resources (towers, skills, mobs...)
    public void Update(LevelInfo aLevelInfo) {
        if (aLevelInfo == null) {
            return;
        }
        
        // Tower nodes and the skill list are refreshed from the level before stored upgrades are
        // reapplied, and GameEventManager.UpdateActions runs last, after all of them.
        TowerTree.UpdateNodes(aLevelInfo);

        UnlockSkills(aLevelInfo);

        UpgradeTowers();
        UpgradeSkills();

        GameEventManager.UpdateActions();
    }

    public void UpdateAsLastPassedLevel() {
        Update(lastPassedLevelInfo);
    }

    public void UpdateAsLastPlayedLevel() {
        // Stores GameManager.LastLoadedLevelInfo in the profile when it differs, so the update
        // below uses the level actually loaded.
        if (!GameManager.LastLoadedLevelInfo.IsEqualTo(lastPlayedLevelInfo)) {
            SetLastPlayedLevel(GameManager.LastLoadedLevelInfo);
        }

        Update(lastPlayedLevelInfo);
    }

    // Determines whether profile has been passed the level with such info
    public bool HasAccessToLevel(LevelInfo aLevelInfo) {
        // True for the level after the last passed one and for any level that IsGreaterOrEqualTo
        // ranks below it.
        return CurrentLevelInfo.IsGreaterOrEqualTo(aLevelInfo);
    }

    // Determines whether profile has tower type
    public bool HasTower(TowerTypes aTowerType) {
        // Looks up the tower tree; a tower with no node counts as missing, otherwise it is owned
        // when its node is unlocked.
        TowerNode towerNode = TowerTree.GetNode(aTowerType);

        if (towerNode != null) {
            return !towerNode.isLocked;
        }

        return false;
    }

    // Determines whether profile has skill type
    public bool HasSkill(SkillTypes aSkillType) {
        return skillsList.Contains(aSkillType);
    }

    public void UnlockTowerUpgrade(TowerUpgradeTypes aTowerUpgradeType, int aPackLevel, int aTowerUpgradeLevel) {
        Dictionary<int, List<int>> aTowerUpgradesDictionary;
        // Nested entries are created on demand, so the first unlock of a type or pack builds its
        // dictionary and list.
        if (!towerUpgradesDictionary.TryGetValue(aTowerUpgradeType, out aTowerUpgradesDictionary)) {
            aTowerUpgradesDictionary = new Dictionary<int, List<int>>();
            towerUpgradesDictionary.Add(aTowerUpgradeType, aTowerUpgradesDictionary);
        }

        List<int> aTowerUpgrades;
        if (!aTowerUpgradesDictionary.TryGetValue(aPackLevel, out aTowerUpgrades)) {
            aTowerUpgrades = new List<int>();
            aTowerUpgradesDictionary.Add(aPackLevel, aTowerUpgrades);
        }

        // A level already in the list is ignored, so repeating a call neither duplicates the
        // record nor applies the upgrade twice.
        if (!aTowerUpgrades.Contains(aTowerUpgradeLevel)) {
            aTowerUpgrades.Add(aTowerUpgradeLevel);
            UpgradeTower(aTowerUpgradeType, aPackLevel, aTowerUpgradeLevel);
        }
    }

    public bool HasTowerUpgrade(TowerUpgradeTypes aTowerUpgradeType, int aPackLevel, int aTowerUpgradeLevel) {
        Dictionary<int, List<int>> towerUpgradesDictionary;
        List<int> towerUpgrades;
        if (this.towerUpgradesDictionary.TryGetValue(aTowerUpgradeType, out towerUpgradesDictionary)) {
            if (towerUpgradesDictionary.TryGetValue(aPackLevel, out towerUpgrades)) {
                return towerUpgrades.Contains(aTowerUpgradeLevel);
            }
        }

        return false;
    }

    public bool CanUpgradeTower(TowerUpgradeTypes aTowerUpgradeType, int aPackLevel, int aTowerUpgradeLevel) {
        bool hasBaseTower = false;
        // Each upgrade type needs its level-1 base tower; any other type leaves hasBaseTower false
        // and the method refuses.
        switch (aTowerUpgradeType) {
            case TowerUpgradeTypes.ArrowTower:
                hasBaseTower = HasTower(TowerTypes.Tower_Red_L1);
                break;
            case TowerUpgradeTypes.CannonTower:
                hasBaseTower = HasTower(TowerTypes.Tower_Green_L1);
                break;
            case TowerUpgradeTypes.MageTower:
                hasBaseTower = HasTower(TowerTypes.Tower_Blue_L1);
                break;
        }

        if (!hasBaseTower) {
            return false;
        }

        // 2 conditions: you can upgrade next level or
        // you can go to next pack(if current pack has more than 4(5) upgrades)
        Dictionary<int, List<int>> aTowerUpgradesDictionary;
        // With records for this pack, a level is allowed if it or the level below is already
        // unlocked: pack 2 holding {1, 2} allows 2 and 3 but not 4. When neither this pack nor the
        // previous one has records, the last line allows only pack 1, level 1.
        if (towerUpgradesDictionary.TryGetValue(aTowerUpgradeType, out aTowerUpgradesDictionary)) {
            List<int> aTowerUpgrades;
            if (aTowerUpgradesDictionary.TryGetValue(aPackLevel, out aTowerUpgrades)) {

                // We want to determine whether we want to apply i+1 or(or) next pack's 1 upgrade
                return aTowerUpgrades.Contains(aTowerUpgradeLevel) || aTowerUpgrades.Contains(aTowerUpgradeLevel - 1);
            } else if (aTowerUpgradesDictionary.TryGetValue(aPackLevel - 1, out aTowerUpgrades)) {
                TowerUpgradesPack aTowerUpgradesPack = UpgradeManager.Upgrades.GetTowerUpgradesPack(aTowerUpgradeType,
                                                                                                    aPackLevel - 1);
                // Opening a new pack needs level 1 and enough unlocked levels in the previous
                // pack: with 4 recorded and unlockLevel 4, pack 2 level 1 is allowed, with 3 it is
                // not.
                return aTowerUpgradeLevel <= 1 && aTowerUpgrades.Count >= aTowerUpgradesPack.unlockLevel;
            }
        }

        // If there is no records that means 'aTowerUpgradeLevel' == 1 and 'aPackLevel' == 1
        return aPackLevel <= 1 && aTowerUpgradeLevel <= 1;
    }

    public void UnlockSkillUpgrade(SkillTypes aSkillType, int aPackLevel, int aSkillUpgradeLevel) {
        Dictionary<int, List<int>> aSkillUpgradesDictionary;
        if (!skillUpgradesDictionary.TryGetValue(aSkillType, out aSkillUpgradesDictionary)) {
            aSkillUpgradesDictionary = new Dictionary<int, List<int>>();
            skillUpgradesDictionary.Add(aSkillType, aSkillUpgradesDictionary);
        }

        List<int> aSkillUpgrades;
        if (!aSkillUpgradesDictionary.TryGetValue(aPackLevel, out aSkillUpgrades)) {
            aSkillUpgrades = new List<int>();
            aSkillUpgradesDictionary.Add(aPackLevel, aSkillUpgrades);
        }

        if (!aSkillUpgrades.Contains(aSkillUpgradeLevel)) {
            aSkillUpgrades.Add(aSkillUpgradeLevel);
            UpgradeSkill(aSkillType, aPackLevel, aSkillUpgradeLevel);
        }
    }

    public bool HasSkillUpgrade(SkillTypes aSkillType, int aPackLevel, int aSkillUpgradeLevel) {
        Dictionary<int, List<int>> skillUpgradesDictionary;
        List<int> skillUpgrades;
        if (this.skillUpgradesDictionary.TryGetValue(aSkillType, out skillUpgradesDictionary)) {
            if (skillUpgradesDictionary.TryGetValue(aPackLevel, out skillUpgrades)) {
                return skillUpgrades.Contains(aSkillUpgradeLevel);
            }
        }

        return false;
    }

    public bool CanUpgradeSkill(SkillTypes aSkillType, int aPackLevel, int aSkillUpgradeLevel) {
        // Skill ownership comes from skillsList, which Update(LevelInfo) rebuilds, so the answer
        // follows the last update.
        if (!HasSkill(aSkillType)) {
            return false;
        }
        
        // 2 conditions: you can upgrade next level or
        // you can go to next pack(if current pack has more than 4(5) upgrades)
        Dictionary<int, List<int>> aSkillUpgradesDictionary;
        // Same rules as CanUpgradeTower: within a recorded pack a level needs itself or the level
        // below, a new pack needs level 1 and at least unlockLevel entries in the previous pack,
        // and otherwise only pack 1, level 1 passes.
        if (skillUpgradesDictionary.TryGetValue(aSkillType, out aSkillUpgradesDictionary)) {

            List<int> aSkillUpgrades;

            // We want to determine whether we want to apply i+1 or(or) next pack's 1 upgrade
            if (aSkillUpgradesDictionary.TryGetValue(aPackLevel, out aSkillUpgrades)) {
                return aSkillUpgrades.Contains(aSkillUpgradeLevel) || aSkillUpgrades.Contains(aSkillUpgradeLevel - 1);
            } else if (aSkillUpgradesDictionary.TryGetValue(aPackLevel - 1, out aSkillUpgrades)) {
                SkillUpgradesPack aSkillUpgradesPack = UpgradeManager.Upgrades.GetSkillUpgradesPack(aSkillType,
                                                                                                    aPackLevel - 1);
                return aSkillUpgradeLevel <= 1 && aSkillUpgrades.Count >= aSkillUpgradesPack.unlockLevel;
            }
        }

        // If there is no records that means 'aSkillUpgradeLevel' == 1 and 'aPackLevel' == 1
        return aPackLevel <= 1 && aSkillUpgradeLevel <= 1;
    }

    // Unlocks mob
    public void UnlockMob(MobTypes aMobType) {
        // Keeps insertion order and ignores duplicates, which LastMetMob relies on.
        if (!mobTypesList.Contains(aMobType)) {
            mobTypesList.Add(aMobType);
        }
    }

    // Determines whether profile already met mobtype
    public bool HasMobType(MobTypes aMobType) {
        return mobTypesList.Contains(aMobType);
    }

    public MobTypes[] GetMobTypes() {
        // Returns a new array, so callers cannot change the stored list through it.
        return mobTypesList.ToArray();
    }

    /// <summary>
    /// Returns the experience actually awarded, which is only the improvement over the best amount
    /// already recorded for that region and level.
    /// </summary>
    public int ReceiveExperience(LevelInfo aLevelInfo, int anExperiencePoints) {
        if (aLevelInfo == null) {
            return 0;
        }
        
        // Incoming amount is limited to 0..MAX_EXP_PER_LEVEL before comparing, so 5 is treated as
        // 3 and negatives as 0.
        anExperiencePoints = Mathf.Clamp(anExperiencePoints, 0, MAX_EXP_PER_LEVEL);

        // 1. We always store XP in the dictionary.
        // 2. Since update is always after we call this method, we always take the real xp
        //    from the dictionary for the new score to gain.
        // 3. At the end we retrieve all recieved xp for this particular level and region
        //    and set appropriate xp points

        int validExp;
        Dictionary<int, int> dictExpAndPoints;
        if (!experienceDictionary.TryGetValue(aLevelInfo.Region, out dictExpAndPoints)) {
            dictExpAndPoints = new Dictionary<int, int>();
            experienceDictionary[aLevelInfo.Region] = dictExpAndPoints;
        }

        if (dictExpAndPoints.ContainsKey(aLevelInfo.Level)) {
            // Replays earn only the improvement: with 2 recorded, a new 3 awards 1 and stores 3,
            // while a new 1 awards 0 and leaves 2.
            validExp = Mathf.Clamp(anExperiencePoints - dictExpAndPoints[aLevelInfo.Level],
                                   0, MAX_EXP_PER_LEVEL);
            dictExpAndPoints[aLevelInfo.Level] += validExp;
        } else {
            // The first result for a level is awarded in full and becomes its recorded best.
            validExp = anExperiencePoints;
            dictExpAndPoints[aLevelInfo.Level] = validExp;
        }

        // Adds to the obscured fields directly, not through the ExperiencePoints setter, so
        // InfiniteExp does not apply here.
        obscuredExperiencePoints += validExp;
        obscuredTotalGainedExpPoints += validExp;

        return validExp;
    }

    public int GetGainedExperience(LevelInfo aLevelInfo) {
        // Returns the recorded best for the level, or 0 when the region or level has no entry.
        if (experienceDictionary.ContainsKey(aLevelInfo.Region) &&
            experienceDictionary[aLevelInfo.Region].ContainsKey(aLevelInfo.Level)) {

            return experienceDictionary[aLevelInfo.Region][aLevelInfo.Level];
        }

        return 0;
    }

    public void SetLastPassedLevel(LevelInfo aLevelInfo) {
        if (aLevelInfo == null) {
            return;
        }

        // Only a later level replaces the stored one, so passing an earlier level again does not
        // move progress back.
        if (lastPassedLevelInfo == null || lastPassedLevelInfo.IsLessThan(aLevelInfo)) {
            lastPassedLevelInfo = new LevelInfo(aLevelInfo);
        }
    }

    /// <summary>
    /// Zeroes the recorded score for one level so its experience can be earned again, and clears
    /// all progress. Afterwards SetLastPassedLevel accepts any level, because the stored value is
    /// the new profile's level 0 of the first region.
    /// </summary>
    public void ResetPassedLevels(LevelInfo aLevelInfo) {
        if (experienceDictionary.ContainsKey(aLevelInfo.Region) &&
            experienceDictionary[aLevelInfo.Region].ContainsKey(aLevelInfo.Level)) {

            // Set to 0 rather than removed, so the next ReceiveExperience takes the existing-key
            // branch and, subtracting 0, awards up to the full 3 again.
            experienceDictionary[aLevelInfo.Region][aLevelInfo.Level] = 0;
        }

        lastPassedLevelInfo = new LevelInfo(RegionManager.GetFirstRegionType(), 0, 0, string.Empty, Vector2.zero, 1, 1, 1, false, false, false);
    }

    public void SetLastPlayedLevel(LevelInfo aLevelInfo) {
        if (aLevelInfo == null) {
            return;
        }
        
        lastPlayedLevelInfo = new LevelInfo(aLevelInfo);
    }

    public void BlockGameAction(GameEventTypes aGameEventType, string aGameActionKey) {
        if (!blockedActionsDictionary.ContainsKey(aGameEventType)) {
            // The list for an event type is created on first use; UnblockGameAction leaves it in
            // place even when emptied.
            blockedActionsDictionary[aGameEventType] = new List<string>();
        }

        if (!blockedActionsDictionary[aGameEventType].Contains(aGameActionKey)) {
            blockedActionsDictionary[aGameEventType].Add(aGameActionKey);
        }
    }

    public void UnblockGameAction(GameEventTypes aGameEventType, string aGameActionKey) {
        if (blockedActionsDictionary.ContainsKey(aGameEventType)) {
            // Removes the key if present; an unknown event type or key is ignored.
            blockedActionsDictionary[aGameEventType].Remove(aGameActionKey);
        }
    }

    public bool HasBlockedGameAction(GameEventTypes aGameEventType, string aGameActionKey) {
        if (blockedActionsDictionary.ContainsKey(aGameEventType)) {
            return blockedActionsDictionary[aGameEventType].Contains(aGameActionKey);
        }

        return false;
    }

    /// <summary>
    /// Refunds the cost of every recorded tower upgrade through the ExperiencePoints setter, e.g.
    /// levels costing 1 and 2 add 3, then clears the records and runs Update so UpgradeTowers
    /// reapplies nothing; total gained experience is unchanged.
    /// </summary>
    public void ResetTowerUpgrades() {
        // Refund upgrade cost before resetting upgrades
        foreach (TowerUpgradeTypes aTowerUpgradeType in towerUpgradesDictionary.Keys) {
            foreach (int aPackLevel in towerUpgradesDictionary[aTowerUpgradeType].Keys) {
                TowerUpgradesPack aTowerUpgradesPack = UpgradeManager.Upgrades.GetTowerUpgradesPack(aTowerUpgradeType,
                                                                                                     aPackLevel);

                foreach (int aTowerLevel in towerUpgradesDictionary[aTowerUpgradeType][aPackLevel]) {
                    TowerUpgrade aTowerUpgrade = aTowerUpgradesPack.GetTowerUpgrade(aTowerLevel);
                    this.ExperiencePoints += aTowerUpgrade.cost;
                }
            }
        }

        towerUpgradesDictionary.Clear();
        this.Update();
    }

    /// <summary>
    /// Same refund-then-clear sequence as ResetTowerUpgrades, for skill upgrades.
    /// </summary>
    public void ResetSkillUpgrades() {
        // Refund upgrade cost before resetting upgrades
        foreach (SkillTypes aSkillType in skillUpgradesDictionary.Keys) {
            foreach (int aPackLevel in skillUpgradesDictionary[aSkillType].Keys) {
                SkillUpgradesPack aSkillUpgradesPack = UpgradeManager.Upgrades.GetSkillUpgradesPack(aSkillType, aPackLevel);

                foreach (int aSkillTypeLevel in skillUpgradesDictionary[aSkillType][aPackLevel]) {
                    SkillUpgrade aSkillUpgrade = aSkillUpgradesPack.GetSkillUpgrade(aSkillTypeLevel);
                    this.ExperiencePoints += aSkillUpgrade.cost;
                }
            }
        }
        
        skillUpgradesDictionary.Clear();
        this.Update();
    }

    private void UnlockSkills(LevelInfo aLevelInfo) {
        if (aLevelInfo == null) {
            return;
        }
        
        // Cleared first so skills not available for this level disappear from the list.
        skillsList.Clear();
        skillsList.AddRange(SkillManager.GetAvailableSkills(aLevelInfo));
    }

    // Iterates over existing tower upgrades and upgrades towers
    private void UpgradeTowers() {
        // TowerManager.Load runs before the loop, then every stored upgrade is applied again
        // through UpgradeTower, in dictionary order.
        TowerManager.Load();

        foreach (TowerUpgradeTypes aTowerUpgradeType in towerUpgradesDictionary.Keys) {
            foreach (int aPackLevel in towerUpgradesDictionary[aTowerUpgradeType].Keys) {
                foreach (int aTowerUpgradeLevel in towerUpgradesDictionary[aTowerUpgradeType][aPackLevel]) {
                    UpgradeTower(aTowerUpgradeType, aPackLevel, aTowerUpgradeLevel);
                }
            }
        }
    }

    // Based on aTowerUpgradeType and aTowerUpgradeLevel we can access particular upgrades and apply them
    private void UpgradeTower(TowerUpgradeTypes aTowerUpgradeType, int anUpgradePackLevel, int aTowerUpgradeLevel) {
        // A pack or level with no upgrade data is skipped quietly, as is a tower type without
        // attributes.
        TowerUpgradesPack aTowerUpgradesPack = UpgradeManager.Upgrades.GetTowerUpgradesPack(aTowerUpgradeType,
                                                                                             anUpgradePackLevel);
        if (aTowerUpgradesPack == null) {
            return;
        }

        TowerUpgrade aTowerUpgrade = aTowerUpgradesPack.GetTowerUpgrade(aTowerUpgradeLevel);
        if (aTowerUpgrade == null) {
            return;
        }
        
        // Upgrade CurrentTowerTypes
        foreach (TowerTypes aTowerType in aTowerUpgrade.towers) {
            TowerAttributes towerAttributes = TowerManager.GetTowerAttributes(aTowerType);
            if (towerAttributes != null) {
                towerAttributes.Upgrade(aTowerUpgrade);
            }
        }
    }

    // Iterates over existing skill upgrades and upgrades skills
    private void UpgradeSkills() {      
        // Like UpgradeTowers: SkillManager.Load runs first, then every stored skill upgrade is
        // applied again.
        SkillManager.Load();

        foreach (SkillTypes aSkillType in skillUpgradesDictionary.Keys) {
            foreach (int aPackLevel in skillUpgradesDictionary[aSkillType].Keys) {
                foreach (int aSkillUpgradeLevel in skillUpgradesDictionary[aSkillType][aPackLevel]) {
                    UpgradeSkill(aSkillType, aPackLevel, aSkillUpgradeLevel);
                }
            }
        }
    }

    // Based on aSkillType and aSkillUpgradeLevel we can access particular upgrades and apply them
    private void UpgradeSkill(SkillTypes aSkillType, int aPackLevel, int aSkillUpgradeLevel) {
        // A missing pack, upgrade or skill attributes ends the call without changes.
        SkillUpgradesPack aSkillUpgradesPack = UpgradeManager.Upgrades.GetSkillUpgradesPack(aSkillType,
                                                                                             aPackLevel);
        if (aSkillUpgradesPack == null) {
            return;
        }

        SkillUpgrade aSkillUpgrade = aSkillUpgradesPack.GetSkillUpgrade(aSkillUpgradeLevel);
        if (aSkillUpgrade == null) {
            return;
        }

        // Upgrade Skills
        SkillAttributes skillAttributes = SkillManager.GetSkillAttributes(aSkillType);
        if (skillAttributes != null) {
            skillAttributes.Upgrade(aSkillUpgrade);
        }
    }
    #endregion

    #region IComparable implementation
    public int CompareTo(Profile other) {
        // Ordered first by last passed level; a tie falls back to the sign of the total gained
        // experience difference, e.g. 10 against 4 gives 6, clamped to 1.
        int result = LastPassedLevelInfo.Compare(other.LastPassedLevelInfo);
        
        // If both profiles have same num of levels passed we compare by gained experience points, because it takes
        // account of played time
        if (result == 0) {
            // Reads the obscured totals, which hold the experience gained during play.
            result = Mathf.Clamp(TotalGainedExperiencePoints - other.TotalGainedExperiencePoints, -1, 1);
        }

        return result;
    }
    #endregion
}
