/*
 * Holds a suite's ID and name copied from a service Suite, with SuiteID as the SQLite primary key.
 */
using BraraTor.MMPServiceClient;
using SQLite.Net.Attributes;

namespace BraraTor.Data.DO
{
	public class SuiteDO
	{		
		public SuiteDO(Suite suite)
		{		    
		    this.SuiteID = suite.suiteID;
		    this.SuiteName = suite.suiteName;
		}

        [PrimaryKey]
        public int SuiteID { get; set; }

        public string SuiteName { get; set; }
		
	}
}
