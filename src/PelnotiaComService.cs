/// <summary>
/// Callback signature that receives one flag, named enable, when a logging setting changes.
/// </summary>
public delegate void LoggingSettingChangeReceiver(bool enable);
