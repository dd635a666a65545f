/*
 * Gives code typed access to localized text. Each nested static class groups one term category,
 * and each property returns the translation of one fixed term string. The lookup runs afresh on
 * every read, so the result follows whichever language is active at that moment. Category slashes
 * become underscores in class names, and property names that would start with a digit gain a
 * leading underscore.
 */
namespace I2.Loc
{
	using UnityEngine;
	
	public static class ScriptLocalization
	{
		/// <summary>
		/// Bases the RTL fix on whether the current language is right-to-left, and passes 0 line
		/// length and false for ignoring numbers. Every property below uses this overload, so
		/// changing it changes them all. Unlike LocalizedString.ToString, it applies no
		/// localization parameters.
		/// </summary>
		public static string Get(string Term)
		{ 
			return LocalizationManager.GetTermTranslation (Term, LocalizationManager.IsRight2Left, 0, false); 
		}

		/// <summary>
		/// Lets the caller force the RTL fix on or off regardless of the current language, keeping
		/// the other two defaults.
		/// </summary>
		public static string Get(string Term, bool FixForRTL)
		{
			return LocalizationManager.GetTermTranslation (Term, FixForRTL, 0, false); 
		}

		/// <summary>
		/// Adds an explicit line length for RTL text, while numbers are still not ignored.
		/// </summary>
		public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL)
		{ 
			return LocalizationManager.GetTermTranslation (Term, FixForRTL, maxLineLengthForRTL, false); 
		}

        /// <summary>
        /// The full form; all four arguments go straight to the manager.
        /// </summary>
        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers)
        { 
			return LocalizationManager.GetTermTranslation (Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers); 
		}

        
		/// <summary>
		/// The only property on the outer class: its term has no category prefix, just the bare
		/// name.
		/// </summary>
		public static string AppName { get{ return Get("AppName"); } }



		/// <summary>
		/// The term string inside each property must match the source entry exactly, since it is
		/// the only link between this code and the translation data.
		/// </summary>
		public static class Achievement
        {
			public static string AchievementMenuTitle { get{ return ScriptLocalization.Get("Achievement/AchievementMenuTitle"); } }
        }


		/// <summary>
		/// Here the leading underscore exists only in C#: _10thCostume looks up
		/// "AchievementsDescription/10thCostume", with no underscore in the term.
		/// </summary>
		public static class AchievementsDescription
        {
			public static string _100TimesGetIntoTheStream { get{ return ScriptLocalization.Get("AchievementsDescription/100TimesGetIntoTheStream"); } }
			public static string _10thCostume { get{ return ScriptLocalization.Get("AchievementsDescription/10thCostume"); } }
			public static string _10thHour { get{ return ScriptLocalization.Get("AchievementsDescription/10thHour"); } }
			public static string _1stCostume { get{ return ScriptLocalization.Get("AchievementsDescription/1stCostume"); } }
			public static string _1stHour { get{ return ScriptLocalization.Get("AchievementsDescription/1stHour"); } }
			public static string _250TimesGetIntoTheStream { get{ return ScriptLocalization.Get("AchievementsDescription/250TimesGetIntoTheStream"); } }
			public static string _50TimesGetIntoTheStream { get{ return ScriptLocalization.Get("AchievementsDescription/50TimesGetIntoTheStream"); } }
			public static string _5thCostume { get{ return ScriptLocalization.Get("AchievementsDescription/5thCostume"); } }
			public static string _5thHour { get{ return ScriptLocalization.Get("AchievementsDescription/5thHour"); } }
			public static string Collect100000Coins { get{ return ScriptLocalization.Get("AchievementsDescription/Collect100000Coins"); } }
			public static string Collect100000Score { get{ return ScriptLocalization.Get("AchievementsDescription/Collect100000Score"); } }
			public static string Collect10000Coins { get{ return ScriptLocalization.Get("AchievementsDescription/Collect10000Coins"); } }
			public static string Collect10000Score { get{ return ScriptLocalization.Get("AchievementsDescription/Collect10000Score"); } }
			public static string Collect1000Coins { get{ return ScriptLocalization.Get("AchievementsDescription/Collect1000Coins"); } }
			public static string Collect50000Score { get{ return ScriptLocalization.Get("AchievementsDescription/Collect50000Score"); } }
			public static string DecidedFin { get{ return ScriptLocalization.Get("AchievementsDescription/DecidedFin"); } }
			public static string DiamondFin { get{ return ScriptLocalization.Get("AchievementsDescription/DiamondFin"); } }
			public static string ExperiencedGoldDigger { get{ return ScriptLocalization.Get("AchievementsDescription/ExperiencedGoldDigger"); } }
			public static string GoldFin { get{ return ScriptLocalization.Get("AchievementsDescription/GoldFin"); } }
			public static string LeaderFin { get{ return ScriptLocalization.Get("AchievementsDescription/LeaderFin"); } }
			public static string PlatinumFin { get{ return ScriptLocalization.Get("AchievementsDescription/PlatinumFin"); } }
			public static string ProfessionalGoldDigger { get{ return ScriptLocalization.Get("AchievementsDescription/ProfessionalGoldDigger"); } }
			public static string RecruitGoldDigger { get{ return ScriptLocalization.Get("AchievementsDescription/RecruitGoldDigger"); } }
			public static string SilverFin { get{ return ScriptLocalization.Get("AchievementsDescription/SilverFin"); } }
        }


		/// <summary>
		/// Terms here keep the underscore, so _10thCostume looks up
		/// "AchievementsTitle/_10thCostume". The two achievement classes also name some entries
		/// differently, so pair a title with a description by exact property name.
		/// </summary>
		public static class AchievementsTitle
        {
			public static string Collect10000Coins { get{ return ScriptLocalization.Get("AchievementsTitle/Collect10000Coins"); } }
			public static string Collect1000Coins { get{ return ScriptLocalization.Get("AchievementsTitle/Collect1000Coins"); } }
			public static string Collect100kCoins { get{ return ScriptLocalization.Get("AchievementsTitle/Collect100kCoins"); } }
			public static string DeterminedFin { get{ return ScriptLocalization.Get("AchievementsTitle/DeterminedFin"); } }
			public static string DiamondFin { get{ return ScriptLocalization.Get("AchievementsTitle/DiamondFin"); } }
			public static string ExperiencedGoldDigger { get{ return ScriptLocalization.Get("AchievementsTitle/ExperiencedGoldDigger"); } }
			public static string FirstCostume { get{ return ScriptLocalization.Get("AchievementsTitle/FirstCostume"); } }
			public static string Get100kScore { get{ return ScriptLocalization.Get("AchievementsTitle/Get100kScore"); } }
			public static string Get10kScore { get{ return ScriptLocalization.Get("AchievementsTitle/Get10kScore"); } }
			public static string Get50000Score { get{ return ScriptLocalization.Get("AchievementsTitle/Get50000Score"); } }
			public static string GoldFin { get{ return ScriptLocalization.Get("AchievementsTitle/GoldFin"); } }
			public static string LeaderFin { get{ return ScriptLocalization.Get("AchievementsTitle/LeaderFin"); } }
			public static string PlatinumFin { get{ return ScriptLocalization.Get("AchievementsTitle/PlatinumFin"); } }
			public static string ProfessionalGoldDigger { get{ return ScriptLocalization.Get("AchievementsTitle/ProfessionalGoldDigger"); } }
			public static string RecruitGoldDigger { get{ return ScriptLocalization.Get("AchievementsTitle/RecruitGoldDigger"); } }
			public static string SilverFin { get{ return ScriptLocalization.Get("AchievementsTitle/SilverFin"); } }
			public static string _100TimesGetIntoTheStream { get{ return ScriptLocalization.Get("AchievementsTitle/_100TimesGetIntoTheStream"); } }
			public static string _10thCostume { get{ return ScriptLocalization.Get("AchievementsTitle/_10thCostume"); } }
			public static string _10thHour { get{ return ScriptLocalization.Get("AchievementsTitle/_10thHour"); } }
			public static string _1stHour { get{ return ScriptLocalization.Get("AchievementsTitle/_1stHour"); } }
			public static string _250TimesGetIntoTheStream { get{ return ScriptLocalization.Get("AchievementsTitle/_250TimesGetIntoTheStream"); } }
			public static string _50TimesGetIntoTheStream { get{ return ScriptLocalization.Get("AchievementsTitle/_50TimesGetIntoTheStream"); } }
			public static string _5thCostume { get{ return ScriptLocalization.Get("AchievementsTitle/_5thCostume"); } }
			public static string _5thHour { get{ return ScriptLocalization.Get("AchievementsTitle/_5thHour"); } }
        }


		/// <summary>
		/// The Invite property reads a term whose path is also the prefix of the next class's
		/// terms. That one path serves both as a leaf and as a category.
		/// </summary>
		public static class Facebook
        {
			public static string Invite { get{ return ScriptLocalization.Get("Facebook/Invite"); } }
			public static string LogOut { get{ return ScriptLocalization.Get("Facebook/LogOut"); } }
			public static string Login { get{ return ScriptLocalization.Get("Facebook/Login"); } }
			public static string LoginMessage { get{ return ScriptLocalization.Get("Facebook/LoginMessage"); } }
			public static string NotLogin { get{ return ScriptLocalization.Get("Facebook/NotLogin"); } }
        }


		/// <summary>
		/// One underscore in the class name stands for one slash, so this class reads terms one
		/// level beneath the Invite term above.
		/// </summary>
		public static class Facebook_Invite
        {
			public static string AppLinkImageUrl { get{ return ScriptLocalization.Get("Facebook/Invite/AppLinkImageUrl"); } }
        }


		/// <summary>
		/// These terms are read as plain strings through the same Get path. They too get the RTL
		/// fix whenever the current language is right-to-left.
		/// </summary>
		public static class Fonts_Materials
        {
			public static string LoyolaMenu { get{ return ScriptLocalization.Get("Fonts/Materials/LoyolaMenu"); } }
			public static string LoyolaMenuTitle { get{ return ScriptLocalization.Get("Fonts/Materials/LoyolaMenuTitle"); } }
			public static string LoyolaStandard { get{ return ScriptLocalization.Get("Fonts/Materials/LoyolaStandard"); } }
        }


		/// <summary>
		/// InGameMenu.Options and OptionsMenu.Options share a property name but read different
		/// terms, so callers must qualify them by class.
		/// </summary>
		public static class InGameMenu
        {
			public static string Continue { get{ return ScriptLocalization.Get("InGameMenu/Continue"); } }
			public static string MainMenu { get{ return ScriptLocalization.Get("InGameMenu/MainMenu"); } }
			public static string Options { get{ return ScriptLocalization.Get("InGameMenu/Options"); } }
			public static string Pause { get{ return ScriptLocalization.Get("InGameMenu/Pause"); } }
        }


		/// <summary>
		/// Leaderboard and Leaderboards are separate categories with separate terms; the one-letter
		/// difference in class name decides which is read.
		/// </summary>
		public static class Leaderboard
        {
			public static string LeaderboardHeader { get{ return ScriptLocalization.Get("Leaderboard/LeaderboardHeader"); } }
			public static string LoginGameCenter { get{ return ScriptLocalization.Get("Leaderboard/LoginGameCenter"); } }
			public static string LoginGooglePlayGames { get{ return ScriptLocalization.Get("Leaderboard/LoginGooglePlayGames"); } }
			public static string NotLoginGameCenter { get{ return ScriptLocalization.Get("Leaderboard/NotLoginGameCenter"); } }
			public static string NotLoginGooglePlayGames { get{ return ScriptLocalization.Get("Leaderboard/NotLoginGooglePlayGames"); } }
        }


		public static class Leaderboards
        {
			public static string All { get{ return ScriptLocalization.Get("Leaderboards/All"); } }
			public static string Friends { get{ return ScriptLocalization.Get("Leaderboards/Friends"); } }
        }


		/// <summary>
		/// CurrentLanguage here translates the term "OptionsMenu/CurrentLanguage". It is unrelated
		/// to LocalizationManager.CurrentLanguage, which holds the active language name.
		/// </summary>
		public static class OptionsMenu
        {
			public static string CurrentLanguage { get{ return ScriptLocalization.Get("OptionsMenu/CurrentLanguage"); } }
			public static string Effects { get{ return ScriptLocalization.Get("OptionsMenu/Effects"); } }
			public static string Languages { get{ return ScriptLocalization.Get("OptionsMenu/Languages"); } }
			public static string Music { get{ return ScriptLocalization.Get("OptionsMenu/Music"); } }
			public static string Options { get{ return ScriptLocalization.Get("OptionsMenu/Options"); } }
			public static string Sounds { get{ return ScriptLocalization.Get("OptionsMenu/Sounds"); } }
        }


		/// <summary>
		/// ScoreMenu and UI_ScoreMenu read different categories, "ScoreMenu/" and "UI/ScoreMenu/",
		/// even though their names overlap.
		/// </summary>
		public static class ScoreMenu
        {
			public static string Best { get{ return ScriptLocalization.Get("ScoreMenu/Best"); } }
			public static string Coins { get{ return ScriptLocalization.Get("ScoreMenu/Coins"); } }
			public static string Playagain { get{ return ScriptLocalization.Get("ScoreMenu/Playagain"); } }
			public static string Welldone { get{ return ScriptLocalization.Get("ScoreMenu/Welldone"); } }
			public static string YourScore { get{ return ScriptLocalization.Get("ScoreMenu/YourScore"); } }
        }


		/// <summary>
		/// As with Invite, Share is both a term in this class and the prefix for the two terms in
		/// Social_Share.
		/// </summary>
		public static class Social
        {
			public static string Share { get{ return ScriptLocalization.Get("Social/Share"); } }
        }


		public static class Social_Share
        {
			public static string Description { get{ return ScriptLocalization.Get("Social/Share/Description"); } }
			public static string Title { get{ return ScriptLocalization.Get("Social/Share/Title"); } }
        }


		/// <summary>
		/// Classes starting with UI_ map to paths under "UI/".
		/// </summary>
		public static class UI_GameOverPromptDialog
        {
			public static string PromptText { get{ return ScriptLocalization.Get("UI/GameOverPromptDialog/PromptText"); } }
        }


		/// <summary>
		/// Two underscores give three category levels, so the full term is
		/// "UI/Menus/MainMenu/GameTitleImage".
		/// </summary>
		public static class UI_Menus_MainMenu
        {
			public static string GameTitleImage { get{ return ScriptLocalization.Get("UI/Menus/MainMenu/GameTitleImage"); } }
        }


		/// <summary>
		/// These translations come back without parameter substitution, so any runtime values must
		/// be inserted by the caller.
		/// </summary>
		public static class UI_Menus_ShopMenu
        {
			public static string BuyCharacterFor { get{ return ScriptLocalization.Get("UI/Menus/ShopMenu/BuyCharacterFor"); } }
			public static string BuyCostumeFor { get{ return ScriptLocalization.Get("UI/Menus/ShopMenu/BuyCostumeFor"); } }
			public static string Characters { get{ return ScriptLocalization.Get("UI/Menus/ShopMenu/Characters"); } }
			public static string Equip { get{ return ScriptLocalization.Get("UI/Menus/ShopMenu/Equip"); } }
			public static string Play { get{ return ScriptLocalization.Get("UI/Menus/ShopMenu/Play"); } }
			public static string Shop { get{ return ScriptLocalization.Get("UI/Menus/ShopMenu/Shop"); } }
        }


		/// <summary>
		/// Each read is a new lookup, so storing the result in a field would keep the old
		/// language's text after a switch.
		/// </summary>
		public static class UI_PromptDialog
        {
			public static string AreYouSure { get{ return ScriptLocalization.Get("UI/PromptDialog/AreYouSure"); } }
			public static string InternetConnection { get{ return ScriptLocalization.Get("UI/PromptDialog/InternetConnection"); } }
			public static string No { get{ return ScriptLocalization.Get("UI/PromptDialog/No"); } }
			public static string Ok { get{ return ScriptLocalization.Get("UI/PromptDialog/Ok"); } }
			public static string Yes { get{ return ScriptLocalization.Get("UI/PromptDialog/Yes"); } }
        }


		public static class UI_ScoreMenu
        {
			public static string Earn { get{ return ScriptLocalization.Get("UI/ScoreMenu/Earn"); } }
			public static string RewardPrompt { get{ return ScriptLocalization.Get("UI/ScoreMenu/RewardPrompt"); } }
        }


		public static class UI_Shop
        {
			public static string Costumes { get{ return ScriptLocalization.Get("UI/Shop/Costumes"); } }
        }


	}
}
