namespace ZaldaRo.Dorrira;

public enum ApplicationState
{
	None = 0,
	/// <summary>
	/// Application has just started, registration check is in progress.
	/// </summary>
	Started = 1,
	/// <summary>
	/// Application is registered and in normal operating mode.
	/// </summary>
	Registered = 2,
	FinishedTimeline = 3,
	DuplicateWindow = 4,
	/// <summary>
	/// The settings are read and the program is being configured.
	/// </summary>
	ConfigurationLoaded = 5,
	/// <summary>
	/// Application registration has failed, due to expired license key or any other reason
	/// </summary>
	Blocked = 8
}

public enum RunningState
{
	None = 0,
	Started = 1,
	ConfigRead = 2,
	ConfigWrite = 3,
	ConfigFailed = 4,
	BackendLoaded = 10,
	BackendFailed = 11,
	WindowLoaded = 20,
	WindowFailed = 21,
	Stopped = 100
}
