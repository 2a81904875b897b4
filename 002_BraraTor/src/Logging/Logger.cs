/*
 * Wraps a log writer resolved from the XLabs container behind level-filtered calls that run on
 * background tasks. If resolution fails, it falls back to a writer that discards everything. Warn,
 * error and critical calls that take an exception also send it to InsightsFacade.Report in a
 * separate, unordered task.
 */
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using XLabs.Ioc;

namespace BraraTor.Logging
{
	public class Logger
	{
		public enum LogLevel
		{
			/// <summary>
			/// The second set of names are aliases: Fatal equals CRITICAL and Trace equals LOCAL.
			/// The filter in log compares by declared order, so LOCAL is highest.
			/// </summary>
			DEBUG, INFO, WARN, ERROR, CRITICAL, LOCAL,
			// the names the platform log writers use
			Debug = DEBUG, Info = INFO, Warn = WARN, Error = ERROR, Fatal = CRITICAL, Trace = LOCAL
		}

		/// <summary>
		/// DEBUG is the lowest value, so every level passes the filter.
		/// </summary>
		private static LogLevel LOG_LEVEL = LogLevel.DEBUG;

		private string loggerName;
		private ILogWriter logWriter;

		public static Logger GetInstance(string name)
		{
			try
			{
				var logWriter = Resolver.Resolve<ILogWriter>();
				return new Logger(name, logWriter);
			}
			catch (Exception ex)
			{
				// The fallback writer's constructor logs the resolution failure to its own Log,
				// which does nothing, so that error is dropped.
				return new Logger(name, new NoXFLogWriter(name, LogLevel.LOCAL, "running with NoXF", ex));
			}
		}

		private Logger(string loggerName, ILogWriter logWriter)
		{
			this.loggerName = loggerName;
			this.logWriter = logWriter;
		}

		public void log(LogLevel level, string message, Exception ex)
		{
			if (level >= LOG_LEVEL && logWriter != null)
			{
				// Callers do not wait for this task, so lines can be written out of order, and any
				// exception from the writer is discarded.
				Task.Factory.StartNew(() => { try { logWriter.Log(loggerName, level, message, ex); } catch { } });
			}
		}

		public void info(string message) { log(LogLevel.INFO, message, null); }
		public void info(string message, Exception ex) { log(LogLevel.INFO, message, ex); }
		/// <summary>
		/// Trace is LOCAL, the highest value, so it passes any threshold.
		/// </summary>
		public void trace(string message) { log(LogLevel.Trace, message, null); }
		public void debug(string message) { log(LogLevel.DEBUG, message, null); }
		public void debug(string message, Exception ex) { log(LogLevel.DEBUG, message, ex); }
		public void warn(string message) { log(LogLevel.WARN, message, null); }
		public void warn(string message, Exception ex) 
		{ 
			log(LogLevel.WARN, message, ex); 
			Task.Factory.StartNew(() => { InsightsFacade.Report(ex); });
		}
		public void error(string message) { log(LogLevel.ERROR, message, null); }
		public void error(string message, Exception ex) 
		{ 
			log(LogLevel.ERROR, message, ex);
			Task.Factory.StartNew(() => { InsightsFacade.Report(ex); });
		}
		public void critical(string message) { log(LogLevel.CRITICAL, message, null); }
		public void critical(string message, Exception ex) 
		{ 
			log(LogLevel.CRITICAL, message, ex);
			// Uses App Center's Error level, while warn and error rely on Report's Warn default.
			Task.Factory.StartNew(() => { InsightsFacade.Report(ex, Microsoft.AppCenter.LogLevel.Error); });
		}

		class NoXFLogWriter : ILogWriter
		{
			public NoXFLogWriter(string loggerName, LogLevel level, string message, Exception ex)
			{
				Log(loggerName, level, message, ex);
			}

			public void Log(string loggerName, Logger.LogLevel level, string message, Exception ex)
			{
			}

		}
	}
}
