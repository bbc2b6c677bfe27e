// Stand-in for the Facebook plug-in: no network; Init succeeds at once and app events are printed.
using System;

namespace Facebook
{
	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(Action onInitComplete, Action<bool> onHideUnity, string authResponse)
		{
			IsInitialized = true;
			Console.WriteLine("facebook: initialised");
			onInitComplete();
		}

		public static class AppEvents
		{
			public static void LogEvent(string logEvent)
			{
				Console.WriteLine("facebook: app event " + logEvent);
			}
		}
	}

	public static class AppEventName
	{
		public const string ActivatedApp = "ActivatedApp";
	}
}
