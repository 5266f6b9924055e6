/*
 * Counts down to DeadlineUtc for a bound view: a timer started in the constructor recomputes the
 * time left about once a second, publishes two-digit hour, minute and second strings, and stops
 * once the deadline passes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Threading;
using Common.Annotations;

namespace Common.Advertising.Pages.ViewModel
{
	public class TimerViewModel : INotifyPropertyChanged
	{
		private Timer _timer;
		public string Seconds { get; set; }
		public string Minutes { get; set; }
		public string Hours { get; private set; }
		public DateTime DeadlineUtc { get; set; }

		public event PropertyChangedEventHandler PropertyChanged;

		[NotifyPropertyChangedInvocator]
		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		public TimerViewModel(DateTime deadline)
		{
			DeadlineUtc = deadline;
			StartTimer();
		}

		private void StartTimer()
		{
			if (_timer == null)
			{
				this.InitializeTimer();
			}
		}

		private void OnTimerElapsed(object sender, EventArgs e)
		{
			var currentDateTimeUtc = DateTime.UtcNow;
			// Subtraction ignores DateTimeKind, so DeadlineUtc must hold a UTC time for the
			// countdown to be right.
			var timeLeft = DeadlineUtc - currentDateTimeUtc;
			if (timeLeft.TotalSeconds <= 0)
			{
				_timer.Stop();
				return;
			}
			// Hours are total hours, not wrapped at 24, then capped at 99 so two digits fit; e.g.
			// 3725.4 s left gives 01, 02, 05.
			var hoursValue = (int) (timeLeft.TotalSeconds/3600);
			var minValue = (int)(timeLeft.TotalSeconds / 60) % 60;
			var secValue = (int) timeLeft.TotalSeconds%60;
			hoursValue = hoursValue > 99 ? 99 : hoursValue;
			Hours = hoursValue.ToString("00");
			Minutes = minValue.ToString("00");
			Seconds = secValue.ToString("00");
			this.OnPropertyChanged("Seconds");
			this.OnPropertyChanged("Minutes");
			this.OnPropertyChanged("Hours");
		}

		private void InitializeTimer()
		{
			this.Minutes = "00";
			this.Seconds = "00";
			this.Hours = "00";
			this._timer = new Timer();
			this._timer.Elapsed += OnTimerElapsed;
			// The first tick comes one second after start; until then all three read 00.
			this._timer.Interval = 1000;
			this._timer.Start();
		}
	}
}
