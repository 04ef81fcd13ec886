/*
 * Declares the logging surface: a component enumeration, the ISollatraLog interface with Debug
 * through Fatal overloads, an internal line-writer interface, level and locking enumerations, and
 * two parameterless internal delegates. It holds only declarations, so it sets no state and no
 * call order.
 */
using System;
using System.Collections;
using System.Reflection;

namespace SOLLATRA.SOLLATRALogger
{
    public enum ComponentType
    {
        ComponentNone = 0,
        DictationModule = 1,
        TranscriptionModule = 2,
        DeviceDetector = 3,
        DirectRecordingWindow = 4,
        PlaybackControlWindow = 5,
        TranscribeBar = 6,
        DeviceManager = 7,
        AudioProcedure = 8,
        OptionManager = 9,
        CitrixDriver = 10,
        TerminalServiceDriver = 11,
        NotificationManager = 12,
        EmailFTP = 13,
        Licensing = 14,
        UpdateManager = 15,
        SystemConfigurationProgram = 16,
        VoiceRecognition = 17,
        /// <summary>
        /// No member has the value 18.
        /// </summary>
        SCPClient = 19,
        ProfileConverter = 20,
    }

    /// <summary>
    /// Debug and Fatal take only className and methodName strings; Info, Warn and Error also take a
    /// MethodBase that carries the method in one argument.
    /// </summary>
    public interface ISollatraLog
    {
        void Debug(string className, string methodName, string message);
        void Debug(string className, string methodName, string message, Exception exception);
        /// <summary>
        /// With exactly three string arguments, C# picks the message overload above, because a
        /// candidate that applies without expanding the params array wins; extra arguments select
        /// this format form.
        /// </summary>
        void Debug(string className, string methodName, string format, params object[] args);

        void Info(MethodBase method, string message);
        /// <summary>
        /// An Exception third argument binds here rather than to the params form, for the same
        /// reason.
        /// </summary>
        void Info(MethodBase method, string message, Exception exception);
        void Info(MethodBase method, string format, params object[] args);
        void Info(string className, string methodName, string message);
        void Info(string className, string methodName, string message, Exception exception);
        void Info(string className, string methodName, string format, params object[] args);

        void Warn(MethodBase method, string message);
        void Warn(MethodBase method, string format, params object[] args);
        void Warn(MethodBase method, string message, Exception ex);
        void Warn(string className, string methodName, string message);
        void Warn(string className, string methodName, string message, Exception exception);
        void Warn(string className, string methodName, string format, params object[] args);

        void Error(MethodBase method, string message);
        void Error(MethodBase method, string message, Exception exception);
        void Error(MethodBase method, string format, params object[] args);
        void Error(string className, string methodName, string message);
        void Error(string className, string methodName, string message, Exception exception);
        void Error(string className, string methodName, string format, params object[] args);

        void Fatal(string className, string methodName, string message);
        void Fatal(string className, string methodName, string message, Exception exception);
        void Fatal(string className, string methodName, string format, params object[] args);

        bool IsEnableLogging { get; }
    }

    internal interface ILogWriter
    {
        void WriteLine(string line);
        /// <summary>
        /// ArrayList is untyped, so its elements arrive as object.
        /// </summary>
        void WriteLines(ArrayList list);
    }

    /// <summary>
    /// Named levels rise with severity from 1000 to 5000. LevelAll and LevelOff are int.MinValue
    /// and int.MaxValue, so they sort below and above every named level.
    /// </summary>
    public enum LevelType
    {
        LevelAll = -2147483648,
        LevelFatal = 5000,
        LevelError = 4000,
        LevelWarn = 3000,
        LevelInfo = 2000,
        LevelDebug = 1000,
        LevelOff = 2147483647,
    }

    public enum LockingModelType
    {
        LockingMinimal = 0,
        LockingAlways = 1,
    }

    internal delegate void RegistryChange();

    internal delegate void SettingChange();
}
