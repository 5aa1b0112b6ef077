/*
 * Sends Unity Analytics custom events through static helpers. Each helper builds a parameter
 * dictionary from the shared PARAM_ keys and sends it under a fixed event name or, for button
 * clicks, under a name the caller passes. The class derives from Singleton, but every method is
 * static, so callers need no instance. The public status constants are ready-made strings for the
 * "value" parameter.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Analytics;

namespace RALSALIO
{
	public class CustomEventsController : Singleton<CustomEventsController> 
	{
		public const string EVENT_BUTTON_FEED_BACK_CLICKED = "button_feed_back";
		public const string EVENT_BUTTON_NO_ADS_CLICKED = "button_no_ads";
		public const string EVENT_BUTTON_RESTORE = "button_restore";
		public const string EVENT_BUTTON_MORE_APPS_CLICKED = "button_more_apps";
		public const string EVENT_BUTTON_RESTART_LEVEL_CLICKED = "button_restart_level";

		private const string EVENT_MODE_PLAYED = "mode_played";
		private const string EVENT_LEVEL_ENDED = "level_ended";
		private const string EVENT_REWARDED_VIDEO_FOR_EXTRA_TIME = "rewarded_video_for_extra_time";
		private const string EVENT_RATE_APP_RESULT = "rate_app_result";
		private const string EVENT_RATE_APP_SHOWN = "rate_app_shown";

		private const string PARAM_VALUE = "value";
		private const string PARAM_STARS = "stars";
		private const string PARAM_NUMBER = "number";
		private const string PARAM_TIME_REMAINING = "time_remaining_percentage";

		/// <summary>
		/// Public so callers can pass the same spelling as a status string, which keeps event
		/// values consistent across call sites.
		/// </summary>
		public const string YES = "yes";
		public const string NO = "no";
		public const string MAYBE = "maybe";
		public const string FREE = "free";
		public const string STORY = "story";
		public const string COMPLETED = "completed";
		public const string FAILED = "failed";

		/// <summary>
		/// The button name itself becomes the event name, so the public EVENT_BUTTON_ constants are
		/// meant as arguments here, and the value is always "yes".
		/// </summary>
		public static void LogButtonClickedEvent(string buttonName)
		{
			var parameters = new Dictionary<string, object>()
			{
				{ PARAM_VALUE, YES },
			};
			Analytics.CustomEvent(buttonName, parameters);
		}


		/// <summary>
		/// Builds one event with four parameters: the level number, the caller's status string
		/// under the shared "value" key, the remaining-time percentage and the stars. The values
		/// are passed through as given, with no checks.
		/// </summary>
		public static void LogLevelEndedEvent(int number, int starsAchieved, int time_remaining_percentage, string status)
		{
			var parameters = new Dictionary<string, object>()
			{
				{ PARAM_NUMBER, number},
				{ PARAM_VALUE, status },
				{ PARAM_TIME_REMAINING, time_remaining_percentage},
				{ PARAM_STARS, starsAchieved}
			};

			Analytics.CustomEvent(EVENT_LEVEL_ENDED, parameters);
		}

		public static void LogModePlayedEvent(string status)
		{
			var parameters = new Dictionary<string, object>()
			{
				{ PARAM_VALUE, status }
			};
			Analytics.CustomEvent(EVENT_MODE_PLAYED, parameters);
		}



		public static void LogRateAppShownEvent()
		{
			var parameters = new Dictionary<string, object>()
			{
				{ PARAM_VALUE, YES }
			};
			Analytics.CustomEvent(EVENT_RATE_APP_SHOWN, parameters);
		}

		public static void LogRewardVideoForExtraTimeEvent(string status)
		{
			var parameters = new Dictionary<string, object>()
			{
				{ PARAM_VALUE, status }
			};
			Analytics.CustomEvent(EVENT_REWARDED_VIDEO_FOR_EXTRA_TIME, parameters);
		}

		/// <summary>
		/// Uses the same single "value" layout as LogModePlayedEvent and
		/// LogRewardVideoForExtraTimeEvent; only the event name differs.
		/// </summary>
		public static void LogRateAppResultEvent(string status)
		{
			var parameters = new Dictionary<string, object>()
			{
				{ PARAM_VALUE, status }
			};
			Analytics.CustomEvent(EVENT_RATE_APP_RESULT, parameters);
		}

	}
}
