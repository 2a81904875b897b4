/*
 * Sink for a log entry: the logger name, level, message and exception.
 */
using System;

namespace BraraTor.Logging
{
	public interface ILogWriter
	{
		void Log(string loggerName, Logger.LogLevel level, string message, Exception ex);
	}
}
