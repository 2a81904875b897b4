/*
 * Routes the app's logger output to Android logcat and picks the logcat priority from the log
 * level, with CRITICAL going to Wtf. Each entry is tagged with the logger name and formatted as
 * "level: message - exception".
 */
using System;
using BraraTor.Logging;

namespace BraraTor.Droid.Logging
{
    public class AndroidLogWriter : ILogWriter
    {
        /// <summary>
        /// A null exception interpolates as empty, so Log("Net", ERROR, "timeout", null) writes
        /// "ERROR: timeout - " under the tag Net.
        /// </summary>
        public void Log(string loggerName, Logger.LogLevel level, string message, Exception ex)
        {

            switch (level)
            {
                case Logger.LogLevel.CRITICAL:
                    Android.Util.Log.Wtf(loggerName, $"{level}: {message} - {ex}");
                    break;
                case Logger.LogLevel.ERROR:
                    Android.Util.Log.Error(loggerName, $"{level}: {message} - {ex}");
                    break;
                case Logger.LogLevel.WARN:
                    Android.Util.Log.Warn(loggerName, $"{level}: {message} - {ex}");
                    break;
                case Logger.LogLevel.INFO:
                    Android.Util.Log.Info(loggerName, $"{level}: {message} - {ex}");
                    break;
                case Logger.LogLevel.DEBUG:
                    Android.Util.Log.Debug(loggerName, $"{level}: {message} - {ex}");
                    break;
                // LOCAL and any unknown level are dropped and never reach logcat.
                case Logger.LogLevel.LOCAL:
                default:
                    break;
            }
        }
    }
}
