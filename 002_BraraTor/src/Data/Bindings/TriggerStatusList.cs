/*
 * Observable list of TriggerStatus entries with query shortcuts: the first entry, the latest one
 * not running, the latest running one, and all running ones; single lookups return null when none
 * match.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace BraraTor.Data.Bindings {
	public class TriggerStatusList : ObservableCollection<TriggerStatus> {

		public TriggerStatus First {
			get {
				return this.FirstOrDefault();
			}
		}

		public TriggerStatus Last {
			get {
				return this.LastOrDefault(t => !t.Running);
			}
		}

		public TriggerStatus Running {
			get {
				return this.LastOrDefault(t => t.Running);
			}
		}

		public IEnumerable<TriggerStatus> AllRunning {
			get {
				return this.Where(t => t.Running);
			}
		}


	}
}
