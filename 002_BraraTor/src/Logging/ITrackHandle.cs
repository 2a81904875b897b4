using System;
using System.Collections.Generic;

namespace BraraTor.Logging
{
	/// <summary>
	/// A running time measurement; disposing it stops it.
	/// </summary>
	public interface ITrackHandle : IDisposable
	{
		IDictionary<string, string> Data { get; }
		void Start();
		void Stop();
	}
}
