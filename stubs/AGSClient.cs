//
// Stand-in for the sign-in and achievement service (AGSClient). There is no service here, so it is
// never ready and Init starts nothing.
//

using System;

public static class AGSClient
{
	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;

	public static bool IsServiceReady() { return false; }

	public static void Init( bool enableCloudSave, bool enableAchievements, bool enableLeaderboards )
	{
		ServiceNotReadyEvent?.Invoke( "No service here." );
	}
}
