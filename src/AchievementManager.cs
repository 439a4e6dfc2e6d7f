/*
 * Builds the achievement list UI from the database and advances or unlocks achievements against
 * the player's progress map. LoadAchievementsTable rebuilds one row per database entry, so
 * achievementItems is in database order. IncrementAchievement relies on that order by indexing the
 * list with the AchievementID value. When a count reaches its target, UnlockAchievement reports it
 * to Steam if the SteamManager is active, plays a sound, shows the popup, refreshes the row and
 * saves progress.
 */
using System.Collections.Generic;
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake to whichever instance wakes, with no check for an existing one.
    /// </summary>
    public static AchievementManager Instance;
    public AchievementDatabase database;

    public AchievementNotificationController achievementNotificationController;
    public GameObject achievementItemPrefab;
    public Transform content;
    [SerializeField] SteamManager steamManager;
    [SerializeField] AudioManager AudioManager;
    [HideInInspector] public List<AchievementItemController> achievementItems;
    
    private void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so a first enable with progress already loaded builds the
        // table here and then again in Start; the clearing step stops that from leaving duplicate
        // rows.
        if(Manager.PlayerProgress != null)
        {
            LoadAchievementsTable();
        }
    }

    void Start()
    {
        LoadAchievementsTable();
    }

    private void LoadAchievementsTable()
    {
        Dictionary<string, int> progress = Manager.PlayerProgress.AchievementProgress;

        foreach (AchievementItemController item in achievementItems)
        {
            // DestroyImmediate removes old rows at once, so they are gone before the new rows are
            // instantiated under content in the same call.
            DestroyImmediate(item.gameObject);
        }
        achievementItems.Clear();

        foreach (Achievement achievement in database.Achievements)
        {
            GameObject newItem = Instantiate(achievementItemPrefab, content);
            var itemController = newItem.GetComponent<AchievementItemController>();

            // A row counts as unlocked once the stored count reaches the target, e.g. 3 of a
            // target of 3; a missing ID means locked.
            if (progress.ContainsKey(achievement.ID) && (progress[achievement.ID] >= achievement.TargetValue))
            {
                itemController.unlocked = true;
            }
            else
            {
                itemController.unlocked = false;
            }

            itemController.achievement = achievement;
            itemController.RefreshView();
            achievementItems.Add(itemController);
        }
    }

    public void IncrementAchievement(AchievementID achievement)
    {
        Dictionary<string, int> progress = Manager.PlayerProgress.AchievementProgress;

        // The enum value is used as a list index, so AchievementID order must match database
        // order.
        AchievementItemController achievementToUnlock = achievementItems[(int)achievement];

        // Return if already unlocked
        if (achievementToUnlock.unlocked)
        {
            return;
        }

        // The first increment for an ID creates its entry at 1.
        if (progress.ContainsKey(achievementToUnlock.achievement.ID))
        {
            progress[achievementToUnlock.achievement.ID] += 1;
        }
        else
        {
            progress.Add(achievementToUnlock.achievement.ID, 1);
        }

        // With a target of 5, the fifth call brings the count to 5 and unlocks; later calls return
        // early on the unlocked flag.
        if (progress[achievementToUnlock.achievement.ID] >= achievementToUnlock.achievement.TargetValue)
        {
            UnlockAchievement(achievement, achievementToUnlock);
        }
    }

    public void UnlockAchievement(AchievementID achievement, AchievementItemController item)
    {
        // The enum value's name is passed to Steam as the achievement's API name, so the two must
        // match.
        if (steamManager.isActiveAndEnabled)
        {
            Steamworks.SteamUserStats.SetAchievement(achievement.ToString());
            Steamworks.SteamUserStats.StoreStats();
        }
        AudioManager.Play("UnlockAchievement");
        achievementNotificationController.ShowNotification(item.achievement);
        item.unlocked = true;
        item.RefreshView();
        // This is the only save in this class, so an increment that does not reach the target is
        // not written out here.
        SaveLoad.SaveProgress(Manager.PlayerProgress);
    }
}
