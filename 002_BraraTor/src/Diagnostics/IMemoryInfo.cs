/*
 * Contract that reports memory use as one string and as a list of recorded entries.
 */
using System.Collections.Generic;

namespace BraraTor.Diagnostics
{
	public interface IMemoryInfo
	{
		string getMemoryInfoString();
		List<string> listMemoryRecords { get; }
	}
}
