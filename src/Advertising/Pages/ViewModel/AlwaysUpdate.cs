/*
 * Wraps a new update-page view model of type T and passes through its foreground text, image and
 * new-version text, but always reports that an update is needed. StartUpdateCheck sleeps six
 * seconds on a background worker, then sets the flag that NeedToShow returns and raises the
 * check-complete notification, so NeedToShow stays false until that delay ends. Show and UnShow do
 * nothing.
 */
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows;
using FmUpdater;

namespace Common.Advertising.Pages.ViewModel {
    public class AlwaysUpdate<T> : UpdatePageViewModelBase where T : UpdatePageViewModelBase, new() {
        bool _isUpdated;

        readonly T _updatePage;

        public AlwaysUpdate() {
            _updatePage = new T();
        }

        protected override UpdateStatus GetUpdateStatus(CultureInfo culture) {
            return UpdateStatus.NeedUpdate;
        }

        public override string TextForeground {
            get { return _updatePage.TextForeground; }
        }

        public override string ImageSource {
            get { return _updatePage.ImageSource; }
        }

        public override string NewVersionIsAvailable {
            get { return _updatePage.NewVersionIsAvailable; }
        }

        public override bool NeedToShow() {
            return _isUpdated;
        }

        public override void StartUpdateCheck() {
            var backgroundWorker = new BackgroundWorker();

            backgroundWorker.DoWork += delegate { Thread.Sleep(6000); };
            // Runs after DoWork ends; the flag is set before the notification so listeners already
            // see NeedToShow as true.
            backgroundWorker.RunWorkerCompleted += delegate {
                _isUpdated = true;
                OnCheckForUpdateComplete(System.EventArgs.Empty);
            };

            backgroundWorker.RunWorkerAsync();
        }

        public override void Show() {
        }

        public override void UnShow() {
        }
    }
}
