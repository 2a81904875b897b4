using System;
using BraraTor.Logging;

namespace BraraTor.Droid.Logging
{
    public class AndroidLogWriter : ILogWriter
    {
        public void Log(string loggerName, Logger.LogLevel level, string message, Exception ex)
        {

            // Every level writes the same "level: message - exception" text, with an empty
            // exception part when ex is null.
            switch (level)
            {
                case Logger.LogLevel.Fatal:
                    Android.Util.Log.Wtf(loggerName, $"{level}: {message} - {ex}");
                    break;
                case Logger.LogLevel.Error:
                    Android.Util.Log.Error(loggerName, $"{level}: {message} - {ex}");
                    break;
                case Logger.LogLevel.Warn:
                    Android.Util.Log.Warn(loggerName, $"{level}: {message} - {ex}");
                    break;
                case Logger.LogLevel.Info:
                    Android.Util.Log.Info(loggerName, $"{level}: {message} - {ex}");
                    break;
                case Logger.LogLevel.Debug:
                    Android.Util.Log.Debug(loggerName, $"{level}: {message} - {ex}");
                    break;
                // Trace and any unknown level are dropped and never reach logcat.
                case Logger.LogLevel.Trace:
                default:
                    break;
            }
        }
    }
}
