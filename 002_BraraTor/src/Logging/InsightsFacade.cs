using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using BraraTor.BL;
using BraraTor.Data;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using System.Collections;
using BraraTor.Data.DO;
using BraraTor.Config;

namespace BraraTor.Logging
{
	/// <summary>
	/// Insights facade.
	/// </summary>
	public class InsightsFacade
	{
		private class DummyTrackHandle : ITrackHandle
		{
			#region ITrackHandle implementation

			public void Dispose()
			{
			}

			public IDictionary<string, string> Data
			{
				get
				{
					// Callers get null here, so any code reading Data must handle a missing table.
					return null;
				}

			}

			public void Start()
			{
			}

			public void Stop()
			{
			}

			#endregion
		}

		private class CustomTrackHandle : ITrackHandle
		{
			/// <summary>
			/// Shared across all handles and threads; it counts currently open handles and sets the
			/// nesting depth of the next one.
			/// </summary>
			static int count = 0;
			int level = 0;
			string identifier;
			string key;
			string value;

			IDictionary<string, string> table;

			DateTime startTS;
			DateTime endTS;

			public CustomTrackHandle(string identifier, string key, string value)
			{
				this.identifier = identifier;
				this.key = key;
				this.value = value;
				Start();
			}

			public CustomTrackHandle(string identifier, IDictionary<string, string> table)
			{
				this.identifier = identifier;
				this.table = table;
				Start();
			}

			#region ITrackHandle implementation

			public void Dispose()
			{
				Stop();
			}

			public IDictionary<string, string> Data
			{
				get
				{
					return table;
				}

			}

			public void Start()
			{
				startTS = DateTime.Now;
				// Depth is captured at start, so a handle opened while two others are open reports
				// with two leading dashes.
				level = count;
				count++;
				Report(true);
			}

			public void Stop()
			{
				endTS = DateTime.Now;
				// The count drops on every Stop, so calling Stop twice, or Stop and then Dispose,
				// lowers the depth of later handles.
				count--;
				Report(false);
			}

			private void Report(bool start)
			{
				var levelDots = new StringBuilder();
				for (int i = 0; i < level; i++)
				{
					levelDots.Append('-');
				}
				// Event name is the dashes, the identifier and a suffix, e.g. depth 1 and "Sync"
				// gives "-Sync-Start", then "-Sync-End".
				string key = levelDots.ToString() + identifier + "-" + (start ? "Start" : "End");
				if (table == null)
				{
					// The table is created lazily and then reused, so the end event carries every
					// entry the start event had, plus the duration.
					table = new Dictionary<string, string>();
				}
				if (!start)
				{
					// Duration is in milliseconds, e.g. 1.5 seconds becomes "1500ms".
					table["_Duration"] = (endTS - startTS).TotalMilliseconds.ToString() + "ms";
                }

                // This also runs when only the value is set, and a null key then throws, which
                // ends Report before the event is sent.
                if (this.key != null || value != null)
                {
                    table[this.key] = value;
                }

				// Report event for current note level
				Analytics.TrackEvent(key, table);
			}


			#endregion
		}

		#region Track

		/// <summary>
		/// A using statement that starts a sub-level of events and ends it when the using style ends
		/// This can be used to automatically measure a block of code execution length
		/// </summary>
		/// <param name="identifier">Identifier.</param>
		public static ITrackHandle TrackTime(string identifier, IDictionary<string, string> table = null, bool custom = true)
		{
			try
			{
				// Every entry point checks this first, so nothing reaches App Center until it has
				// been configured.
				if (AppCenter.Configured==true)
				{
					if (custom)
						return new CustomTrackHandle(identifier, table);
				}
			}
			catch (Exception)
			{
				// Intentionally ignore any error
			}
			// Reached when App Center is unconfigured, when custom is false, or when the
			// constructor throws, for example from the first Report.
			return new DummyTrackHandle();
		}

		/// <summary>
		/// A using statement that starts a sub-level of events and ends it when the using style ends
		/// This can be used to automatically measure a block of code execution length
		/// </summary>
		/// <param name="identifier">Identifier.</param>
		public static ITrackHandle TrackTime(string identifier, string key, string value, bool custom = true)
		{
			try
			{
				if (AppCenter.Configured==true)
				{
					if (custom)
						return new CustomTrackHandle(identifier, key, value);
				}
			}
			catch (Exception)
			{
				// Intentionally ignore any error
			}
			return new DummyTrackHandle();
		}

		/// <summary>
		/// Track the specified event with its identifier and dictionary with data.
		/// </summary>
		/// <param name="trackIdentifier">Track identifier.</param>
		/// <param name="table">Table.</param>
		public static void Track(string trackIdentifier, IDictionary<string, string> table = null)
		{
			try
			{
				if (AppCenter.Configured==true)
				{
					Analytics.TrackEvent(trackIdentifier, table);
				}
			}
			catch (Exception)
			{
				// Intentionally ignore any error
			}
		}

		public static async Task TrackEventInLocalDB(AppDatabase db, PendingSubmissionDO pending, String guid, String message, LoginUserDO loggedInUser = null,
			AppMetaDataDO appMetaDataDO = null,
													  string formName = null, int formVersion = 0, IDictionary<string, string> table = null)
		{
			try
			{
				var device = BraraTorDevice.GetInstance();
				// Each call appends one line to the submission's log text, so repeated calls keep
				// adding to it.
				pending.Logs += $"\n\r DT: {DateTime.UtcNow}" +
					 $"|Tracking ID: {guid}" +
					 $"|{message}"+
					 $"|AppVer: {AppShellConfig.Settings.VersionName}" +
					 $"|Device: {device?.Model} {device?.OS}({device?.OSVersion})" +
					 $"|User: {loggedInUser?.LoginID}" +
					 $"|App Form: {loggedInUser?.AppID}-{formName??""}({formVersion})";
				// Any failure, including a null pending or db, is swallowed, so callers cannot
				// tell that the log line was not saved. A log line written after the submission
				// was deleted does not store it again.
				await db.UpdatePendingSubmission(pending);
			}
            catch (Exception ex)
			{
			}

		}

		public static void Track(string trackIdentifier, string key, string value)
		{
			try
			{
				if (AppCenter.Configured==true)
				{
					Analytics.TrackEvent(trackIdentifier, new Dictionary<string,string>
					{
						{key, value},
					});
				}
			}
			catch (Exception)
			{
				// Intentionally ignore any error
			}
		}

		#endregion

		#region Identify

		/// <summary>
		/// Identify user in App Center with the specified uid and more information to be displayed.
		/// </summary>
		/// <param name="uid">Uid.</param>
		/// <param name="table">Table.</param>
		public static void Identify(string uid, IDictionary<string, string> table)
		{
			try
			{
				if (AppCenter.Configured==true)
				{
					var customProperties = new CustomProperties ();
					// A null table throws here and is swallowed, so no properties are set; uid is
					// not used.
					foreach (string key in table.Keys)
					{
						customProperties.Set (key, table [key]);
					}
					AppCenter.SetCustomProperties(customProperties);
				}
			}
			catch (Exception)
			{
				// Intentionally ignore any error
			}
		}

		/// <summary>
		/// Identify user in App Center with the specified uid and more information to be displayed.
		/// </summary>
		/// <param name="uid">Uid.</param>
		public static void Identify(string uid, string key, string value)
		{
			try
			{
				if (AppCenter.Configured==true)
				{
					var customProperties = new CustomProperties ();
					customProperties.Set (key, value);
					AppCenter.SetCustomProperties(customProperties);
				}
			}
			catch (Exception)
			{
				// Intentionally ignore any error
			}
		}

		#endregion

		#region Report

		/// <summary>
		/// Report the specified exception to App Center.
		/// </summary>
		/// <param name="exception">Exception.</param>
		public static void Report(Exception exception = null, LogLevel warningLevel = LogLevel.Warn)
		{
			try
			{
				if (AppCenter.Configured==true)
				{
					var table = new Dictionary<string, string>()
					{
						{"WarningLevel", warningLevel.ToString()}
					};

					// Every report carries the level under "WarningLevel", and callers can pass a
					// null exception.
					Crashes.TrackError(exception, table);
				}
			}
			catch (Exception)
			{
				// Intentionally ignore any error
			}
		}

		/// <summary>
		/// Report the specified exception and extraData to App Center.
		/// </summary>
		/// <param name="exception">Exception.</param>
		/// <param name="extraData">Extra data.</param>
		public static void Report(Exception exception, IDictionary extraData, LogLevel warningLevel = LogLevel.Warn)
		{
			try
			{
				if (AppCenter.Configured==true)
				{
					var table = new Dictionary<string, string>()
					{
						{"WarningLevel", warningLevel.ToString()}
					};

					// Keys or values that are not strings are silently dropped instead of being
					// converted.
					foreach (var key in extraData.Keys)
					{
						if (key is string && extraData[key] is string)
						{
							// An entry in extraData called "WarningLevel" replaces the level set
							// above.
							table[(string)key] = (string)extraData[key];
						}
					}

					Crashes.TrackError(exception, table);
				}
			}
			catch (Exception)
			{
				// Intentionally ignore any error
			}
		}

		/// <summary>
		/// Report the specified exception and key & value in extra data to App Center.
		/// </summary>
		public static void Report(Exception exception, string key, string value, LogLevel warningLevel = LogLevel.Warn)
		{
			try
			{
				if (AppCenter.Configured==true)
				{
					// A key of "WarningLevel" throws a duplicate-key error, which is swallowed, so
					// nothing is reported.
					var table = new Dictionary<string, string>()
					{
						{"WarningLevel", warningLevel.ToString()},
						{key, value},
					};
					Crashes.TrackError(exception, table);
				}
			}
			catch (Exception)
			{
				// Intentionally ignore any error
			}
		}

		#endregion

		#region Save

		/// <summary>
		/// Save this instance. Usually not needed, intended to be called when we don't want to rely on the dispose call (i.e. watchdog immediately before exit).
		/// </summary>
		public static Task Save()
		{
			// Intentonally does nothing with App Center - it saves on its own
			try
			{
				if (AppCenter.Configured) { }
			}
			catch (Exception)
			{
				// Intentionally ignoring any errors
			}

			// Returns an already completed task, so awaiting it never waits.
			return Task.FromResult<object>(null);
		}

		#endregion
	}
}
