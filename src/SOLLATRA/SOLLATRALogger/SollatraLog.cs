/*
 * Builds one text line per log call and hands it to a LogFileWriter, which appends it to a file.
 * Every public overload leads into the private Write, either directly with a class and method name
 * or through a MethodBase, whose declaring type's name and own name stand in for them. Write drops
 * a line whose level is below the threshold given to the constructor, then stamps it with the
 * local time and the level name. The writer opens the file anew for each call and orders calls on
 * the same instance with a lock.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;

namespace SOLLATRA.SOLLATRALogger
{
    /// <summary>
    /// Writes each line (time, level, class, method, message, exception) through its writer when
    /// the line's level is at least the threshold.
    /// </summary>
    public class SollatraLog : ISollatraLog
    {
        /// <summary>
        /// Each SollatraLog makes its own writer, so the lock in LogFileWriter orders only lines
        /// written through this instance.
        /// </summary>
        private readonly ILogWriter _writer;
        private readonly LevelType _level;

        public SollatraLog(string logFilePath, LevelType level)
        {
            _writer = new LogFileWriter(logFilePath);
            _level = level;
        }

        public bool IsEnableLogging
        {
            // Only tells whether the threshold is LevelOff; Write itself still compares each
            // line's level against the threshold.
            get { return _level != LevelType.LevelOff; }
        }

        public void Debug(string className, string methodName, string message) { Write(LevelType.LevelDebug, className, methodName, message, null); }
        public void Debug(string className, string methodName, string message, Exception exception) { Write(LevelType.LevelDebug, className, methodName, message, exception); }
        /// <summary>
        /// C# picks the exception overload over this params one when the fourth argument is an
        /// Exception; the text is formatted here, before Write checks the level.
        /// </summary>
        public void Debug(string className, string methodName, string format, params object[] args) { Write(LevelType.LevelDebug, className, methodName, string.Format(format, args), null); }

        /// <summary>
        /// The line shows the simple name of the method's declaring type, not its
        /// namespace-qualified name.
        /// </summary>
        public void Info(MethodBase method, string message) { Info(method.DeclaringType.Name, method.Name, message); }
        public void Info(MethodBase method, string message, Exception exception) { Info(method.DeclaringType.Name, method.Name, message, exception); }
        public void Info(MethodBase method, string format, params object[] args) { Info(method.DeclaringType.Name, method.Name, format, args); }
        public void Info(string className, string methodName, string message) { Write(LevelType.LevelInfo, className, methodName, message, null); }
        public void Info(string className, string methodName, string message, Exception exception) { Write(LevelType.LevelInfo, className, methodName, message, exception); }
        public void Info(string className, string methodName, string format, params object[] args) { Write(LevelType.LevelInfo, className, methodName, string.Format(format, args), null); }

        public void Warn(MethodBase method, string message) { Warn(method.DeclaringType.Name, method.Name, message); }
        public void Warn(MethodBase method, string format, params object[] args) { Warn(method.DeclaringType.Name, method.Name, format, args); }
        public void Warn(MethodBase method, string message, Exception ex) { Warn(method.DeclaringType.Name, method.Name, message, ex); }
        public void Warn(string className, string methodName, string message) { Write(LevelType.LevelWarn, className, methodName, message, null); }
        public void Warn(string className, string methodName, string message, Exception exception) { Write(LevelType.LevelWarn, className, methodName, message, exception); }
        public void Warn(string className, string methodName, string format, params object[] args) { Write(LevelType.LevelWarn, className, methodName, string.Format(format, args), null); }

        public void Error(MethodBase method, string message) { Error(method.DeclaringType.Name, method.Name, message); }
        public void Error(MethodBase method, string message, Exception exception) { Error(method.DeclaringType.Name, method.Name, message, exception); }
        public void Error(MethodBase method, string format, params object[] args) { Error(method.DeclaringType.Name, method.Name, format, args); }
        public void Error(string className, string methodName, string message) { Write(LevelType.LevelError, className, methodName, message, null); }
        public void Error(string className, string methodName, string message, Exception exception) { Write(LevelType.LevelError, className, methodName, message, exception); }
        public void Error(string className, string methodName, string format, params object[] args) { Write(LevelType.LevelError, className, methodName, string.Format(format, args), null); }

        public void Fatal(string className, string methodName, string message) { Write(LevelType.LevelFatal, className, methodName, message, null); }
        public void Fatal(string className, string methodName, string message, Exception exception) { Write(LevelType.LevelFatal, className, methodName, message, exception); }
        public void Fatal(string className, string methodName, string format, params object[] args) { Write(LevelType.LevelFatal, className, methodName, string.Format(format, args), null); }

        private void Write(LevelType level, string className, string methodName, string message, Exception exception)
        {
            // Compares the enum values, so the order of LevelType's members decides which levels
            // pass the threshold.
            if (level < _level)
            {
                return;
            }
            // The level name loses its "Level" prefix, is upper-cased and padded to five
            // characters, so LevelInfo gives "INFO " and LevelError "ERROR", and the class names
            // line up.
            string line = string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1,-5} {2}.{3}: {4}",
                DateTime.Now, level.ToString().Substring("Level".Length).ToUpper(), className, methodName, message);
            if (exception != null)
            {
                // Concatenation calls the exception's ToString, so its type, message and stack
                // trace follow on their own lines.
                line += Environment.NewLine + exception;
            }
            _writer.WriteLine(line);
        }
    }

    /// <summary>
    /// Appends lines to the log file. A line that cannot be written is dropped, so logging never
    /// stops the program.
    /// </summary>
    internal class LogFileWriter : ILogWriter
    {
        private readonly string _path;
        private readonly object _lock = new object();

        public LogFileWriter(string path)
        {
            _path = path;
        }

        public void WriteLine(string line)
        {
            // A single line goes through the batch path, so both share the lock and the error
            // handling.
            WriteLines(new ArrayList { line });
        }

        public void WriteLines(ArrayList list)
        {
            // Orders writes through this instance so that batches do not interleave and two opens
            // of the file do not collide.
            lock (_lock)
            {
                try
                {
                    // Creates the log's folder if it is missing; AppendText creates the file
                    // itself when it is absent.
                    Directory.CreateDirectory(Path.GetDirectoryName(_path));
                    // The file is opened and closed for each call, so it is not held open between
                    // lines.
                    using (StreamWriter writer = File.AppendText(_path))
                    {
                        foreach (object line in list)
                        {
                            writer.WriteLine(line);
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }
    }
}
