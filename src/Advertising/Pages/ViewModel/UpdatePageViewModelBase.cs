/*
 * Drives a page offering a newer version. The constructor decides from the stored last-check day
 * whether a check is due. StartUpdateCheck then runs the subclass's GetUpdateStatus on a
 * BackgroundWorker. The completion handler flags the page and raises CheckForUpdateComplete when
 * an update is needed and the page was shown fewer than two times. Show and UnShow move that
 * counter in ApplicationSettings, and the two commands open the download or changelog link.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Windows.Input;
using Common.Commands;
using FmUpdater;
using NLog;
using Image = System.Drawing.Image;

namespace Common.Advertising.Pages.ViewModel
{
	public abstract class UpdatePageViewModelBase:AdvertisingPageViewModelBase
	{
		private bool _needToUpdate;
		private readonly BackgroundWorker _updateWorker;
		/// <summary>
		/// Both checks use a strict less-than, so with 2 the page qualifies only at counts 0 and 1.
		/// </summary>
		private const int _maxTimesShownUpdate=2;
		/// <summary>
		/// Set only in the constructor; when false, StartUpdateCheck does nothing.
		/// </summary>
		private readonly bool _mustUpdate;

		private readonly Logger _logger = LogManager.GetCurrentClassLogger();
		private string _historyLink;
		private string _downloadNewVersionLink;
		private DelegateCommand _openHistoryLinkCommand;
		private DelegateCommand _downloadNewVersionCommand;
		/// <summary>
		/// The same format writes and parses LastCheckUpdate, so a stored value in any other shape
		/// throws and lands in the constructor's catch.
		/// </summary>
		private const string _dateFormatterString = "yyyy-MM-dd";

		public event EventHandler CheckForUpdateComplete;

		protected void OnCheckForUpdateComplete(EventArgs e)
		{
			EventHandler handler = CheckForUpdateComplete;
			if (handler != null) handler(this, e);
		}

		protected UpdatePageViewModelBase()
		{

			_historyLink = ApplicationSettings.Instance.ChangelogURL;

			_updateWorker = new BackgroundWorker();
			_updateWorker.DoWork+=UpdateWorkerDoWork;
			_updateWorker.RunWorkerCompleted += UpdateWorkerOnRunWorkerCompleted;


			try
			{
				string lastCheckUpdate = ApplicationSettings.Instance.LastCheckUpdate;

				// если есть в реестре
				if (!string.IsNullOrEmpty(lastCheckUpdate))
				{
					DateTime t =
						DateTime.ParseExact(lastCheckUpdate, _dateFormatterString,
						                    CultureInfo.InvariantCulture);
					// A check is due only when the stored day is before today.
					if (t < DateTime.Today)
					{
						_mustUpdate = true;
					}
				}
				else
				{
					// With no stored day, today is recorded and _mustUpdate stays false, so that
					// run makes no check.
					ApplicationSettings.Instance.LastCheckUpdate = DateTime.Today.ToString(_dateFormatterString, CultureInfo.InvariantCulture);
				}
			}
			catch (Exception e)
			{
				_logger.Warn("Exception occured when reading from registry "+e);
				// по каким-то причинам незадающегося чтения из реестра
				// апдейтимся, когда "новый день"
				_mustUpdate = true;
			}
		}
		protected abstract UpdateStatus GetUpdateStatus(CultureInfo culture);

		public abstract string TextForeground { get; }

		public abstract string ImageSource { get;}

		public abstract string NewVersionIsAvailable { get;
		}

		public ICommand DownloadNewVersionCommand
		{
			get { return _downloadNewVersionCommand ?? (_downloadNewVersionCommand = new DelegateCommand(DownloadLatestVersion)
				);}
		}

		private void DownloadLatestVersion()
		{
			// A null download link, left when no NeedUpdate result has arrived, fails this test
			// and is only logged.
			if (!IsWebLink(_downloadNewVersionLink))
			{
				_logger.Info("Link is not an http(s) address: " + _downloadNewVersionLink);
				return;
			}
			try
			{
				Process.Start(_downloadNewVersionLink);
			}
			catch (Exception e)
			{
				_logger.Info("Exception while opening link " + _downloadNewVersionLink + " : " + e);
			}
		}

		public ICommand OpenHistoryLinkCommand
		{
			get { return _openHistoryLinkCommand ?? (_openHistoryLinkCommand = new DelegateCommand(OpenHistoryLink)); }
		}

		private void OpenHistoryLink()
		{
			if (!IsWebLink(_historyLink))
			{
				_logger.Info("Link is not an http(s) address: " + _historyLink);
				return;
			}
			try
			{
				Process.Start(_historyLink);
			}
			catch (Exception e)
			{
				_logger.Info("Exception while starting url " + _historyLink + " : " + e);
			}
		}

		private static bool IsWebLink(string link)
		{
			Uri uri;
			// Relative strings and non-web schemes such as file return false.
			return Uri.TryCreate(link, UriKind.Absolute, out uri)
				&& (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
		}

		private void UpdateWorkerOnRunWorkerCompleted(object sender,RunWorkerCompletedEventArgs e)
		{
			// A DoWork exception arrives here, and reading e.Result would rethrow it, so the
			// handler returns first.
			if (e.Error != null)
			{
				_logger.Info("Exception while requesting update occured: "+e.Error);
				return;
			}
			var updateResult = (UpdateStatus) e.Result;
			// The cap is tested again so listeners are not notified once the page reached it.
			if (updateResult ==UpdateStatus.NeedUpdate 
				&& ApplicationSettings.Instance.UpdateAlreadyShownTimes < _maxTimesShownUpdate)
			{
				_needToUpdate = true;
				OnCheckForUpdateComplete(EventArgs.Empty);
			}
			
		}
		private void UpdateWorkerDoWork(object sender, DoWorkEventArgs e)
		{
			// An unknown culture name throws here and surfaces as e.Error in the completion
			// handler.
			CultureInfo ci = new CultureInfo(ApplicationSettings.Instance.Culture);
			UpdateStatus updateStatus = GetUpdateStatus(ci);

			_historyLink = ApplicationSettings.Instance.ChangelogURL = AppUpdater.UpdateInformation.ChangelogURL;
			// обновление проверялось успешно, проставляем сегодняшний день в key
			if (updateStatus == UpdateStatus.UpToDate)
			{
				// Only an up-to-date result advances the stored day and resets the counter, so
				// other results make the next startup check again.
				ApplicationSettings.Instance.LastCheckUpdate = DateTime.Today.ToString(_dateFormatterString, CultureInfo.InvariantCulture);
				ApplicationSettings.Instance.UpdateAlreadyShownTimes = 0;
			}
			if (updateStatus == UpdateStatus.NeedUpdate)
			{
				// Affects only the worker thread running this method.
				Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture = ci;
				
				
				_downloadNewVersionLink = AppUpdater.UpdateInformation.DownloadURL;
			}

			e.Result = updateStatus;

		}

		public override bool NeedToShow()
		{
			// _needToUpdate is set only by a completed NeedUpdate check.
			return _needToUpdate && ApplicationSettings.Instance.UpdateAlreadyShownTimes < _maxTimesShownUpdate;
		}

		public override void UnShow()
		{
			ApplicationSettings.Instance.UpdateAlreadyShownTimes--;
		}

		public override void Show()
		{
			// Each display counts toward the cap; UnShow undoes one.
			ApplicationSettings.Instance.UpdateAlreadyShownTimes++;
		}

		public virtual void StartUpdateCheck()
		{
			if (_mustUpdate)
			{
				// RunWorkerAsync throws if a previous check is still running.
				_updateWorker.RunWorkerAsync();
			}
		}
	}
}
