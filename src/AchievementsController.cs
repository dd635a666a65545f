/*
 * Builds the achievement list and the achievements screen, then unlocks achievements as game stats
 * reach their thresholds. Awake registers the first instance as the shared Instance and fills
 * achievementList, achievementIdList and the title and description lookups; Start then creates one
 * slot per ID and sets its text and icon. CheckUnlockAchievements asks Social for achievements
 * already completed, recolors their slots and drops them from achievementList. Only after that
 * callback does Update begin polling each remaining entry's condition every frame. The ID strings
 * are the shared key across every list and dictionary here.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using DG.Tweening;

public class AchievementsController : CustomMonoBehaviour
{
    #region Variable

    /// <summary>
    /// Parent object for the instantiated slot rows; FillAchievements calls DestroyAllChildren on
    /// it before adding new ones.
    /// </summary>
    [Space]
    public GameObject itemContainer;
    /// <summary>
    /// Prefab instantiated once per achievement; InstantiateSlotItem reads its
    /// AchievementSlotController component from each copy.
    /// </summary>
    public GameObject achievementSlot;

    /// <summary>
    /// Icon per achievement ID, set in the Inspector. Each ID is looked up here when slots are
    /// filled, so every ID needs a matching entry, or Find returns null and reading its icon
    /// throws.
    /// </summary>
    [ReorderableAttribute]
    [SerializeField]
    private List<AchievementIcons> achievementIconList;
    /// <summary>
    /// Background color applied to a slot once its achievement is completed, either when loaded
    /// from the platform or when unlocked in play.
    /// </summary>
    [Space]
    public Color unlockAchievementImageColor;

    /// <summary>
    /// Achievements not yet completed; Update polls only these, and both CheckUnlockAchievements
    /// and the unlock callback in AchievementInfo remove entries from it.
    /// </summary>
    public List<AchievementInfo> achievementList = new List<AchievementInfo>();
    public List<AchievementInfo> removeList = new List<AchievementInfo>();
    /// <summary>
    /// All 24 IDs in the order InitializeAchievements added them; nothing here removes from it, so
    /// it fixes the slot order on screen even after entries leave achievementList.
    /// </summary>
    [HideInInspector] public List<string> achievementIdList = new List<string>();

    /// <summary>
    /// Each ID maps to a function returning localized text, so the text is read from I2
    /// localization when the function is called, in whatever language is current then, not fixed
    /// when the dictionary is filled.
    /// </summary>
    public Dictionary<string, Func<string>> achievementTitleTranslates = new Dictionary<string, Func<string>>();
    public Dictionary<string, Func<string>> achievementDescriptionTranslates = new Dictionary<string, Func<string>>();
    /// <summary>
    /// Slot for each ID, filled by FillAchievements; indexing it with an ID that has no slot throws
    /// KeyNotFoundException, so slots must exist before CheckUnlockAchievements or any unlock
    /// callback runs.
    /// </summary>
    public Dictionary<string, AchievementSlotController> achievementSlotList = new Dictionary<string, AchievementSlotController>();

    private static AchievementsController instance;
    private bool achievementListLoaded = false;
    /// <summary>
    /// Set only inside the Social.LoadAchievements callback. Until then Update does nothing, so an
    /// achievement already completed on the platform is not reported or rewarded again before it is
    /// removed.
    /// </summary>
    private bool checkUnlockAchievementsFinished = false;

    #endregion

    #region Event Method

    /// <summary>
    /// Only the first instance initializes; a later one leaves Instance unchanged and keeps its own
    /// lists empty, so its Start builds no slots.
    /// </summary>
    private void Awake()
    {
        if (!instance)
        {
            instance = this;

            InitializeAchievements();
            FillDictionary();
        }
    }

    /// <summary>
    /// Runs after Awake, so the ID list and translation lookups that FillAchievements reads are
    /// already filled.
    /// </summary>
    private void Start()
    {
        FillAchievements();
    }

    /// <summary>
    /// Polls each pending entry every frame once the platform load has finished; an entry leaves
    /// the list only when its unlock callback or the load callback removes it.
    /// </summary>
    private void Update()
    {
        if (checkUnlockAchievementsFinished)
        {
            if (achievementList is object && achievementList.Count > 0)
            {
                for (int i = 0; i < achievementList.Count; i++)
                {
                    achievementList[i].CheckIfIsUnlocked();
                }
            }
        }
    }

    #endregion

    #region Initializer
    /// <summary>
    /// Opaque achievement IDs. They key every list and dictionary here and are compared with the
    /// ids returned by Social.LoadAchievements, so they must equal those ids exactly.
    /// </summary>
    public class AchievementID
    {
        public const string Collect1000Coins = "CgkIu_nW3vgZEAIQCg";
        public const string Collect10000Coins = "CgkIu_nW3vgZEAIQCw";
        public const string Collect100000Coins = "CgkIu_nW3vgZEAIQDA";
        public const string Collect10000Score = "CgkIu_nW3vgZEAIQBw";
        public const string Collect50000Score = "CgkIu_nW3vgZEAIQCA";
        public const string Collect100000Score = "CgkIu_nW3vgZEAIQCQ";
        public const string _1stCostume = "CgkIu_nW3vgZEAIQDw";
        public const string _5thCostume = "CgkIu_nW3vgZEAIQEA";
        public const string _10thCostume = "CgkIu_nW3vgZEAIQEQ";
        public const string _1stHour = "CgkIu_nW3vgZEAIQDg";
        public const string _5thHour = "CgkIu_nW3vgZEAIQEg";
        public const string _10thHour = "CgkIu_nW3vgZEAIQEw";
        public const string _50timesGetIntoTheStream = "CgkIu_nW3vgZEAIQFA";
        public const string _100timesGetIntoTheStream = "CgkIu_nW3vgZEAIQFQ";
        public const string _250timesGetIntoTheStream = "CgkIu_nW3vgZEAIQFg";
        public const string LeaderFin = "CgkIu_nW3vgZEAIQFw";
        public const string RecruitGoldDigger = "CgkIu_nW3vgZEAIQGA";
        public const string ExperiencedGoldDigger = "CgkIu_nW3vgZEAIQGQ";
        public const string ProfessionalGoldDigger = "CgkIu_nW3vgZEAIQGg";
        public const string DecidedFin = "CgkIu_nW3vgZEAIQGw";
        public const string SilverFin = "CgkIu_nW3vgZEAIQHA";
        public const string GoldFin = "CgkIu_nW3vgZEAIQHQ";
        public const string PlatinumFin = "CgkIu_nW3vgZEAIQHg";
        public const string DiamondFin = "CgkIu_nW3vgZEAIQHw";
    }

    /// <summary>
    /// Registers the 24 achievements, each reporting 100.0 with its coin reward and a condition
    /// evaluated on every poll against live stats. Thresholds use "&gt; n-1" to mean "at least n":
    /// CoinsCollectedInSession &gt; 999 holds from 1000 on. Rank conditions also require a rank
    /// other than 0, so a rank of 0 unlocks none of them. Rank 30 meets SilverFin (&lt; 100) and
    /// GoldFin (&lt; 50) but not PlatinumFin (&lt; 25) or DiamondFin (&lt; 10). DecidedFin instead
    /// checks the rank among friends from FacebookController.
    /// </summary>
    private void InitializeAchievements()
    {
        //1
        achievementList.Add(new AchievementInfo(AchievementID.Collect1000Coins, 100.0, 100, () => GamePlayObserver.Instance.CoinsCollectedInSession.Value > 999));
        //2
        achievementList.Add(new AchievementInfo(AchievementID.Collect10000Coins, 100.0, 1000, () => GamePlayObserver.Instance.CoinsCollectedInSession.Value > 9999));
        //3
        achievementList.Add(new AchievementInfo(AchievementID.Collect100000Coins, 100.0, 10000, () => GamePlayObserver.Instance.CoinsCollectedInSession.Value > 99999));
        //4
        achievementList.Add(new AchievementInfo(AchievementID.Collect10000Score, 100.0, 100, () => GamePlayObserver.Instance.Score.Value > 10000.0));
        //5
        achievementList.Add(new AchievementInfo(AchievementID.Collect50000Score, 100.0, 500, () => GamePlayObserver.Instance.Score.Value > 50000.0));
        //6
        achievementList.Add(new AchievementInfo(AchievementID.Collect100000Score, 100.0, 1000, () => GamePlayObserver.Instance.Score.Value > 100000.0));
        //7
        achievementList.Add(new AchievementInfo(AchievementID._1stCostume, 100.0, 1000, () => GamePlayObserver.Instance.TotalOwnedCostumeCount.Value > 0));
        //8
        achievementList.Add(new AchievementInfo(AchievementID._5thCostume, 100.0, 5000, () => GamePlayObserver.Instance.TotalOwnedCostumeCount.Value > 4));
        //9
        achievementList.Add(new AchievementInfo(AchievementID._10thCostume, 100.0, 10000, () => GamePlayObserver.Instance.TotalOwnedCostumeCount.Value > 9));
        //10
        achievementList.Add(new AchievementInfo(AchievementID._1stHour, 100.0, 1000, () => GamePlayObserver.Instance.TotalInGameTime.Value > 3599));
        //11
        achievementList.Add(new AchievementInfo(AchievementID._5thHour, 100.0, 5000, () => GamePlayObserver.Instance.TotalInGameTime.Value > 17999));
        //12
        achievementList.Add(new AchievementInfo(AchievementID._10thHour, 100.0, 10000, () => GamePlayObserver.Instance.TotalInGameTime.Value > 35999));
        //13
        achievementList.Add(new AchievementInfo(AchievementID._50timesGetIntoTheStream, 100.0, 100, () => GamePlayObserver.Instance.TotalUnderwaterCurrentUsageCount.Value > 49));
        //14
        achievementList.Add(new AchievementInfo(AchievementID._100timesGetIntoTheStream, 100.0, 1000, () => GamePlayObserver.Instance.TotalUnderwaterCurrentUsageCount.Value > 99));
        //15
        achievementList.Add(new AchievementInfo(AchievementID._250timesGetIntoTheStream, 100.0, 5000, () => GamePlayObserver.Instance.TotalUnderwaterCurrentUsageCount.Value > 249));
        //16
        achievementList.Add(new AchievementInfo(AchievementID.LeaderFin, 100.0, 10000, () => LeaderboardController.Instance.currentUserRank == 1));
        //17
        achievementList.Add(new AchievementInfo(AchievementID.RecruitGoldDigger, 100.0, 1000, () => GamePlayObserver.Instance.TotalCoinsCollectedUsingMagnet.Value > 999));
        //18
        achievementList.Add(new AchievementInfo(AchievementID.ExperiencedGoldDigger, 100.0, 5000, () => GamePlayObserver.Instance.TotalCoinsCollectedUsingMagnet.Value > 9999));
        //19
        achievementList.Add(new AchievementInfo(AchievementID.ProfessionalGoldDigger, 100.0, 10000, () => GamePlayObserver.Instance.TotalCoinsCollectedUsingMagnet.Value > 99999));
        //20
        achievementList.Add(new AchievementInfo(AchievementID.DecidedFin, 100.0, 1000, () => FacebookController.Instance.currentUserRankedAmongFriends == 1));
        //21
        achievementList.Add(new AchievementInfo(AchievementID.SilverFin, 100.0, 1000, () => LeaderboardController.Instance.currentUserRank < 100 && LeaderboardController.Instance.currentUserRank != 0));
        //22
        achievementList.Add(new AchievementInfo(AchievementID.GoldFin, 100.0, 5000, () => LeaderboardController.Instance.currentUserRank < 50 && LeaderboardController.Instance.currentUserRank != 0));
        //23
        achievementList.Add(new AchievementInfo(AchievementID.PlatinumFin, 100.0, 10000, () => LeaderboardController.Instance.currentUserRank < 25 && LeaderboardController.Instance.currentUserRank != 0));
        //24
        achievementList.Add(new AchievementInfo(AchievementID.DiamondFin, 100.0, 20000, () => LeaderboardController.Instance.currentUserRank < 10 && LeaderboardController.Instance.currentUserRank != 0));

        // Copies the IDs in insertion order; this copy is unaffected by later removals from
        // achievementList, so every achievement keeps a slot.
        foreach (var achievement in achievementList)
        {
            achievementIdList.Add(achievement.Achievement);
        }
    }

    /// <summary>
    /// Prefixes each icon entry's ID with "grp." in place. AchievementIcons is a class, so the list
    /// items themselves change, and a second call would add the prefix again. After it runs, icon
    /// lookups match only IDs that carry the same prefix.
    /// </summary>
    private void ConvertAchievementIdForIOS()
    {
        for (int i = 0; i < achievementIconList.Count; i++)
        {
            AchievementIcons achievement = achievementIconList[i];
            achievement.achievementID = "grp." + achievement.achievementID;
        }
    }

    /// <summary>
    /// Asks Unity's Social API for the user's achievements; the callback runs when loading ends.
    /// Each completed one gets the unlocked color and is dropped from achievementList, so it is
    /// neither polled nor rewarded again. If no pending entry has that id, FirstOrDefault gives
    /// null and Remove(null) just returns false.
    /// </summary>
    public void CheckUnlockAchievements()
    {
        Social.LoadAchievements(achievements =>
        {
            for (int i = 0; i < achievements.Length; i++)
            {
                var achievement = achievements[i];
                if (achievement.completed)
                {
                    // Throws if the platform returns a completed id with no slot, so
                    // FillAchievements must have run before this callback.
                    achievementSlotList[achievement.id].achievementBackgroundImage.color = unlockAchievementImageColor;

                    var remove = achievementList.Where(x => x.Achievement == achievement.id).FirstOrDefault();
                    achievementList.Remove(remove); 
                }
            }

            // Set after the loop whatever the array held, including an empty one, so polling
            // starts once loading returns.
            checkUnlockAchievementsFinished = true;
        });
    }

    /// <summary>
    /// Creates one slot per ID in achievementIdList order and keys it by that ID. Dictionary.Add
    /// throws on a key already present, so calling this again without clearing achievementSlotList
    /// fails at the first ID.
    /// </summary>
    public void FillAchievements()
    {
        itemContainer.DestroyAllChildren();

        for (int i = 0; i < achievementIdList.Count; i++)
        {
            AchievementSlotController slotitem = InstantiateSlotItem(itemContainer, achievementSlot);
            achievementSlotList.Add(achievementIdList[i], slotitem);
        }

        SetCurrentLanguageTermAndSpriteForAchievements();
    }

    /// <summary>
    /// Sets the text and icon of every slot; calling it again picks up the current language, since
    /// the translate functions read the localization each time. The loop runs
    /// achievementSlotList.Count times but takes keys from achievementIdList by index, so both must
    /// hold the same IDs.
    /// </summary>
    public void SetCurrentLanguageTermAndSpriteForAchievements()
    {
        for (int i = 0; i < achievementSlotList.Count; i++)
        {
            var key = achievementIdList[i];
            achievementSlotList[key].achievementTitle.SetText(achievementTitleTranslates[key]());
            achievementSlotList[key].unachievedDescription.SetText(achievementDescriptionTranslates[key]());
            achievementSlotList[key].achievementIcon.sprite = achievementIconList.Find(x => x.achievementID == key).achievementIcon;
        }
    }

    /// <summary>
    /// Instantiates the prefab under the container's transform and returns the
    /// AchievementSlotController found on the copy.
    /// </summary>
    private AchievementSlotController InstantiateSlotItem(GameObject itemContainer, GameObject achievementSlot)
    {
        GameObject go = Instantiate(achievementSlot, itemContainer.transform);
        AchievementSlotController ctrl = go.GetComponent<AchievementSlotController>();

        return ctrl;
    }

    /// <summary>
    /// Maps each ID to a lambda over I2's generated ScriptLocalization properties; the lambdas
    /// defer the lookup so the text follows the active language. Every ID needs both a title and a
    /// description entry, because slot filling indexes both dictionaries directly.
    /// </summary>
    private void FillDictionary()
    {
        achievementTitleTranslates.Add(AchievementID.Collect1000Coins, () => I2.Loc.ScriptLocalization.AchievementsTitle.Collect1000Coins);
        achievementTitleTranslates.Add(AchievementID.Collect10000Coins, () => I2.Loc.ScriptLocalization.AchievementsTitle.Collect10000Coins);
        achievementTitleTranslates.Add(AchievementID.Collect100000Coins, () => I2.Loc.ScriptLocalization.AchievementsTitle.Collect100kCoins);
        achievementTitleTranslates.Add(AchievementID.Collect10000Score, () => I2.Loc.ScriptLocalization.AchievementsTitle.Get10kScore);
        achievementTitleTranslates.Add(AchievementID.Collect50000Score, () => I2.Loc.ScriptLocalization.AchievementsTitle.Get50000Score);
        achievementTitleTranslates.Add(AchievementID.Collect100000Score, () => I2.Loc.ScriptLocalization.AchievementsTitle.Get100kScore);
        achievementTitleTranslates.Add(AchievementID._1stCostume, () => I2.Loc.ScriptLocalization.AchievementsTitle.FirstCostume);
        achievementTitleTranslates.Add(AchievementID._5thCostume, () => I2.Loc.ScriptLocalization.AchievementsTitle._5thCostume);
        achievementTitleTranslates.Add(AchievementID._10thCostume, () => I2.Loc.ScriptLocalization.AchievementsTitle._10thCostume);
        achievementTitleTranslates.Add(AchievementID._1stHour, () => I2.Loc.ScriptLocalization.AchievementsTitle._1stHour);
        achievementTitleTranslates.Add(AchievementID._5thHour, () => I2.Loc.ScriptLocalization.AchievementsTitle._5thHour);
        achievementTitleTranslates.Add(AchievementID._10thHour, () => I2.Loc.ScriptLocalization.AchievementsTitle._10thHour);
        achievementTitleTranslates.Add(AchievementID._50timesGetIntoTheStream, () => I2.Loc.ScriptLocalization.AchievementsTitle._50TimesGetIntoTheStream);
        achievementTitleTranslates.Add(AchievementID._100timesGetIntoTheStream, () => I2.Loc.ScriptLocalization.AchievementsTitle._100TimesGetIntoTheStream);
        achievementTitleTranslates.Add(AchievementID._250timesGetIntoTheStream, () => I2.Loc.ScriptLocalization.AchievementsTitle._250TimesGetIntoTheStream);
        achievementTitleTranslates.Add(AchievementID.LeaderFin, () => I2.Loc.ScriptLocalization.AchievementsTitle.LeaderFin);
        achievementTitleTranslates.Add(AchievementID.RecruitGoldDigger, () => I2.Loc.ScriptLocalization.AchievementsTitle.RecruitGoldDigger);
        achievementTitleTranslates.Add(AchievementID.ExperiencedGoldDigger, () => I2.Loc.ScriptLocalization.AchievementsTitle.ExperiencedGoldDigger);
        achievementTitleTranslates.Add(AchievementID.ProfessionalGoldDigger, () => I2.Loc.ScriptLocalization.AchievementsTitle.ProfessionalGoldDigger);
        achievementTitleTranslates.Add(AchievementID.DecidedFin, () => I2.Loc.ScriptLocalization.AchievementsTitle.DeterminedFin);
        achievementTitleTranslates.Add(AchievementID.SilverFin, () => I2.Loc.ScriptLocalization.AchievementsTitle.SilverFin);
        achievementTitleTranslates.Add(AchievementID.GoldFin, () => I2.Loc.ScriptLocalization.AchievementsTitle.GoldFin);
        achievementTitleTranslates.Add(AchievementID.PlatinumFin, () => I2.Loc.ScriptLocalization.AchievementsTitle.PlatinumFin);
        achievementTitleTranslates.Add(AchievementID.DiamondFin, () => I2.Loc.ScriptLocalization.AchievementsTitle.DiamondFin);

        achievementDescriptionTranslates.Add(AchievementID.Collect1000Coins, () => I2.Loc.ScriptLocalization.AchievementsDescription.Collect1000Coins);
        achievementDescriptionTranslates.Add(AchievementID.Collect10000Coins, () => I2.Loc.ScriptLocalization.AchievementsDescription.Collect10000Coins);
        achievementDescriptionTranslates.Add(AchievementID.Collect100000Coins, () => I2.Loc.ScriptLocalization.AchievementsDescription.Collect100000Coins);
        achievementDescriptionTranslates.Add(AchievementID.Collect10000Score, () => I2.Loc.ScriptLocalization.AchievementsDescription.Collect10000Score);
        achievementDescriptionTranslates.Add(AchievementID.Collect50000Score, () => I2.Loc.ScriptLocalization.AchievementsDescription.Collect50000Score);
        achievementDescriptionTranslates.Add(AchievementID.Collect100000Score, () => I2.Loc.ScriptLocalization.AchievementsDescription.Collect100000Score);
        achievementDescriptionTranslates.Add(AchievementID._1stCostume, () => I2.Loc.ScriptLocalization.AchievementsDescription._1stCostume);
        achievementDescriptionTranslates.Add(AchievementID._5thCostume, () => I2.Loc.ScriptLocalization.AchievementsDescription._5thCostume);
        achievementDescriptionTranslates.Add(AchievementID._10thCostume, () => I2.Loc.ScriptLocalization.AchievementsDescription._10thCostume);
        achievementDescriptionTranslates.Add(AchievementID._1stHour, () => I2.Loc.ScriptLocalization.AchievementsDescription._1stHour);
        achievementDescriptionTranslates.Add(AchievementID._5thHour, () => I2.Loc.ScriptLocalization.AchievementsDescription._5thHour);
        achievementDescriptionTranslates.Add(AchievementID._10thHour, () => I2.Loc.ScriptLocalization.AchievementsDescription._10thHour);
        achievementDescriptionTranslates.Add(AchievementID._50timesGetIntoTheStream, () => I2.Loc.ScriptLocalization.AchievementsDescription._50TimesGetIntoTheStream);
        achievementDescriptionTranslates.Add(AchievementID._100timesGetIntoTheStream, () => I2.Loc.ScriptLocalization.AchievementsDescription._100TimesGetIntoTheStream);
        achievementDescriptionTranslates.Add(AchievementID._250timesGetIntoTheStream, () => I2.Loc.ScriptLocalization.AchievementsDescription._250TimesGetIntoTheStream);
        achievementDescriptionTranslates.Add(AchievementID.LeaderFin, () => I2.Loc.ScriptLocalization.AchievementsDescription.LeaderFin);
        achievementDescriptionTranslates.Add(AchievementID.RecruitGoldDigger, () => I2.Loc.ScriptLocalization.AchievementsDescription.RecruitGoldDigger);
        achievementDescriptionTranslates.Add(AchievementID.ExperiencedGoldDigger, () => I2.Loc.ScriptLocalization.AchievementsDescription.ExperiencedGoldDigger);
        achievementDescriptionTranslates.Add(AchievementID.ProfessionalGoldDigger, () => I2.Loc.ScriptLocalization.AchievementsDescription.ProfessionalGoldDigger);
        achievementDescriptionTranslates.Add(AchievementID.DecidedFin, () => I2.Loc.ScriptLocalization.AchievementsDescription.DecidedFin);
        achievementDescriptionTranslates.Add(AchievementID.SilverFin, () => I2.Loc.ScriptLocalization.AchievementsDescription.SilverFin);
        achievementDescriptionTranslates.Add(AchievementID.GoldFin, () => I2.Loc.ScriptLocalization.AchievementsDescription.GoldFin);
        achievementDescriptionTranslates.Add(AchievementID.PlatinumFin, () => I2.Loc.ScriptLocalization.AchievementsDescription.PlatinumFin);
        achievementDescriptionTranslates.Add(AchievementID.DiamondFin, () => I2.Loc.ScriptLocalization.AchievementsDescription.DiamondFin);
    }
    #endregion
    #region "Getter&Setter"
    /// <summary>
    /// Static field set by the first Awake; it is null until an instance has awoken.
    /// </summary>
    public static AchievementsController Instance => instance;
    #endregion
    #region  Etc
    /// <summary>
    /// Serializable so Unity shows and saves these ID and icon pairs in the Inspector list.
    /// </summary>
    [Serializable]
    public class AchievementIcons
    {
        public string achievementID;
        public Sprite achievementIcon;
    }
    #endregion
}
