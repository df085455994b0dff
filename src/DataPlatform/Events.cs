/*
 * Declares static void entry points for gameplay, session, page, media and statistic events, each
 * parameter being a field of the event. Every method carries Conditional("UNITY_XBOXONE"), so a
 * call, including the evaluation of its arguments, is kept only where that symbol is defined for
 * the calling code and is omitted elsewhere.
 */
using System;
using System.Diagnostics;

namespace DataPlatform
{
	public class Events
	{
		/// <summary>
		/// Conditional methods must return void, so none of these entry points can return a result
		/// to the caller.
		/// </summary>
		[Conditional("UNITY_XBOXONE")]
		public static void SendAchievementUpdate()
		{
		}

		/// <summary>
		/// Guid arguments are passed by ref, so callers must pass an assignable variable rather
		/// than an expression such as Guid.NewGuid().
		/// </summary>
		[Conditional("UNITY_XBOXONE")]
		public static void SendEnemyDefeated(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, ref Guid RoundId, int PlayerRoleId, int PlayerWeaponId, int EnemyRoleId, int KillTypeId, float LocationX, float LocationY, float LocationZ, int EnemyWeaponId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendGameProgress(string UserId, ref Guid PlayerSessionId, float CompletionPercent)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendItemAcquired(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ItemId, int AcquisitionMethodId, float LocationX, float LocationY, float LocationZ)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendItemUsed(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ItemId, float LocationX, float LocationY, float LocationZ)
		{
		}

		/// <summary>
		/// Length, position and duration parameters are ulong, so callers cannot pass negative
		/// values without an explicit cast.
		/// </summary>
		[Conditional("UNITY_XBOXONE")]
		public static void SendMediaUsage(string AppSessionId, string AppSessionStartDateTime, uint UserIdType, string UserId, string SubscriptionTierType, string SubscriptionTier, string MediaType, string ProviderId, string ProviderMediaId, string ProviderMediaInstanceId, ref Guid BingId, ulong MediaLengthMs, uint MediaControlAction, float PlaybackSpeed, ulong MediaPositionMs, ulong PlaybackDurationMs, string AcquisitionType, string AcquisitionContext, string AcquisitionContextType, string AcquisitionContextId, int PlaybackIsStream, int PlaybackIsTethered, string MarketplaceLocation, string ContentLocale, float TimeZoneOffset, uint ScreenState)
		{
		}

		/// <summary>
		/// Round start and end both take RoundId and PlayerSessionId by ref, so the same Guid
		/// variables can be passed to both calls.
		/// </summary>
		[Conditional("UNITY_XBOXONE")]
		public static void SendMultiplayerRoundEnd(string UserId, ref Guid RoundId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int MatchTypeId, int DifficultyLevelId, float TimeInSeconds, int ExitStatusId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendMultiplayerRoundStart(string UserId, ref Guid RoundId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int MatchTypeId, int DifficultyLevelId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendObjectiveEnd(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ObjectiveId, int ExitStatusId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendObjectiveStart(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ObjectiveId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendPageAction(string UserId, ref Guid PlayerSessionId, int ActionTypeId, int ActionInputMethodId, string Page, string TemplateId, string DestinationPage, string Content)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendPageView(string UserId, ref Guid PlayerSessionId, string Page, string RefererPage, int PageTypeId, string PageTags, string TemplateId, string Content)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendPlayerDefeated(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, ref Guid RoundId, int PlayerRoleId, int PlayerWeaponId, int EnemyRoleId, int EnemyWeaponId, float LocationX, float LocationY, float LocationZ)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendPlayerSessionEnd(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ExitStatusId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendPlayerSessionPause(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendPlayerSessionResume(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendPlayerSessionStart(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
		{
		}

		/// <summary>
		/// The statistic senders below each take a user id, a session Guid and one int value;
		/// SendS_SilverCollected alone takes a uint.
		/// </summary>
		[Conditional("UNITY_XBOXONE")]
		public static void SendS_Believer(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_CoinsThrownIntoWell(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_DariusAndFalon(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_EnemyKilled(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_Insecticide(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_MasterOfBothRealms(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_ObjectsDestroyed(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_RatKing(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_RatsKilled(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_SilverCollected(string UserId, ref Guid PlayerSessionId, uint Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_TheEyeOfWorlds(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_Unstoppable(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendS_WoodyWasp(string UserId, ref Guid PlayerSessionId, int Value)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendSectionEnd(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ExitStatusId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendSectionStart(string UserId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
		{
		}

		[Conditional("UNITY_XBOXONE")]
		public static void SendViewOffer(string UserId, ref Guid PlayerSessionId, ref Guid OfferGuid, ref Guid ProductGuid)
		{
		}
	}
}
