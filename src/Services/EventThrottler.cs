using System;
using System.Threading;

namespace Common.Services {
	/// <summary>
	/// To avoid showing ProgressBar of stage change, when every step is done instantly.
	/// If, nonetheless, the job taked more time, then progress is shown.
	/// </summary>
	public class EventThrottler {

		readonly int _time;
		bool? _showing;
		readonly Object _locker = new object();

		public EventThrottler(int time = 500) {
			this._time = time;
			this._showing = null;
		}

		public void Wait(Action action, bool force) {
			var computedTime = this._time;

			// The first call or a forced one runs at once. Calls made while an action runs are
			// dropped.
			lock (this._locker) {
				if (!_showing.HasValue || force) {
					computedTime = 0;
					_showing = true;
				} else if (_showing.Value) {
					return;
				}
			}
			// Sleeps outside the lock so concurrent callers are not blocked.
			Thread.Sleep(computedTime);
			try {
				action();
			} finally {
				lock (this._locker) {
					_showing = false;
				}
			}
		}

	}
}
