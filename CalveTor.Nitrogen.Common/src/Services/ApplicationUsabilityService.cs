using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common.Annotations;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Contracts.Messages.Commands;
using CalveTor.Nitrogen.Common.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Common.Services
{
	/// <summary>
	/// Application usability service
	/// </summary>
	public class ApplicationUsabilityService :
		IApplicationUsabilityService
	{
		#region Private Fields
		/// <summary>
		/// The background worker time is stopping flag
		/// </summary>
		private bool _backgroundWorkerTimerStopRequested;

		/// <summary>
		/// The background worker task
		/// </summary>
		private Task _backgroundWorker;

		/// <summary>
		/// The AutoResetEvent for the background worker
		/// </summary>
		private readonly AutoResetEvent _backgroundAutoResetEvent;

		/// <summary>
		/// The initial usability test flag
		/// </summary>
		private bool _isInitialUsabilityTest;

		/// <summary>
		/// The task refreshing the application usability state
		/// </summary>
		private Task _refreshApplicationStateVersionDataTask;
		#endregion

		#region IApplicationUsabilityService Implmentation 

		/// <summary>
		/// Gets a value indicating whether this instance is application usable.
		/// </summary>
		/// <value><c>true</c> if this instance is application usable; otherwise, <c>false</c>.</value>
		public bool IsApplicationUsable { get; private set; }

		/// <summary>
		/// Gets a value indicating whether this instance is busying testing usablity.
		/// </summary>
		/// <value><c>true</c> if this instance is busying testing usablity; otherwise, <c>false</c>.</value>
		public bool IsBusyingTestingUsablity => _refreshApplicationStateVersionDataTask?.IsCompleted == false;

		/// <summary>
		/// Gets the application unusable reason.
		/// </summary>
		/// <value>The application unusable reason.</value>
		public ApplicationUnusableReason? ApplicationUnusableReason { get; private set; }
		#endregion 

		#region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationUsabilityService"/> class.
        /// </summary>
        public ApplicationUsabilityService()
		{
			// Load the application sate version data from local last known location
            Container.Current.Resolve<IVersionCheckingService>().LoadApplicationStateVersionDataFromFile();

			//need to listen for request from android
			SubscribeToMessages();
			// The event starts unsignalled, so the worker's first pass waits a full interval
			// unless a check command or a change to the interval setting wakes it earlier.
			_backgroundAutoResetEvent = new AutoResetEvent(false);
			// Lets the first pass skip the blocking server refresh when saved version data from
			// the file is valid and needs no update.
			_isInitialUsabilityTest = true;
			// Must run after the event is created, since the worker waits on it as soon as it
			// starts.
			StartBackgroundWorker();
		}
		#endregion

		#region Event Subscriptions

		/// <summary>
		/// Subscribes to messages.
		/// </summary>
		private void SubscribeToMessages()
		{
			// Android and other callers ask for a check through this message instead of calling
			// the service directly.
			Messaging.Subscribe<CheckApplicationUsabilityCommand>(this, HandleCheckApplicationUsabilityCommand);
			Messaging.Subscribe<OpenStoreFrontCommand>(this, HandleOpenStoreFrontCommand);
			// A change to the interval only takes effect after the current wait ends, so the
			// handler wakes the worker to pick up the new value.
			Messaging.Subscribe<ApplicationSettingChangedEvent>(this, HandleApplicationSettingChanged);
		}
		#endregion

		#region Background Worker Methods 

		/// <summary>
		/// Starts the background worker.
		/// </summary>
		private void StartBackgroundWorker()
		{
			// Clearing the flag before the null check lets a later call restart the loop condition
			// without creating a second worker.
			_backgroundWorkerTimerStopRequested = false;
			// Only one worker task is ever started, so repeated calls never run parallel loops.
			if (_backgroundWorker == null)
			{
				_backgroundWorker = Task.Run(async () =>
				{
					// Faults are handled by ContinueWithSafely so they do not surface as
					// unobserved task exceptions.
					await BackgroundWorker().ContinueWithSafely();        
				});
			}
		}

		/// <summary>
		/// Background thread that periodically tests for application usable or not
		/// </summary>
		[ItemNotNull]
		private async Task BackgroundWorker()
		{
			do
			{
				try
				{
					// Check @ periodic integtervals for application usability
					TimeSpan waitInterval = TimeSpan.FromHours(ApplicationInformation.Current.ApplicationSettings.PeriodicUsabilityTestInHours);
					// Blocks a pool thread until the interval passes or Set is called;
					// AutoResetEvent resets itself, so several Set calls before the wait coalesce
					// into one wake-up.
					_backgroundAutoResetEvent.WaitOne(waitInterval);

					// Now do the actual check/test
					await RefreshApplicationUsablityState().ConfigureAwait(false);
				}
				catch (Exception e)
				{
					// Logged and swallowed so a single failed pass never ends the periodic loop.
					Logger.LogException(e);
				}
			}
			while (!_backgroundWorkerTimerStopRequested);
		}
		#endregion

		#region Handle Message Methods

		/// <summary>
		/// Handles the application setting changed.
		/// </summary>
		/// <param name="evt">The event.</param>
		private void HandleApplicationSettingChanged([NotNull]ApplicationSettingChangedEvent evt)
		{
			// Other setting changes are ignored so they do not cause extra server checks.
			if (!evt.PropertyName.Equals(nameof(ApplicationSettings.PeriodicUsabilityTestInHours)))
			{
				return;
			}

			_backgroundAutoResetEvent.Set();
		}

		/// <summary>
		/// Handles the open store front command.
		/// </summary>
		/// <param name="cmd">The command.</param>
		protected virtual void HandleOpenStoreFrontCommand([NotNull]OpenStoreFrontCommand cmd)
		{
			// Extra safe to prevent exception
			if (ApplicationInformation.Current.ApplicationState.VersionData == null)
			{
				return;
			}

			// The alert and store launch touch UI, so they must run on the main thread whatever
			// thread sent the command.
			Device.BeginInvokeOnMainThread(async () =>
			{
				try
				{
					var displayAlertData = new DisplayAlertData("Updating Application", "Application will be closed for update. Are you sure you want to update the application now?", "OK", "Cancel");
					var response = await DisplayAlertHelper.DisplayAlert(Application.Current.MainPage, displayAlertData);
					if (response)
					{
						// Brings up Storefront to update application and sents Kill Application Message.
						Container.Current.Resolve<IApplicationService>().OpenStorefront(ApplicationInformation.Current.ApplicationState.VersionData.StoreUrl);

						// The kill is queued separately so the store launch can start before the
						// app shuts down.
						Device.BeginInvokeOnMainThread(async () =>
						{
							// Gives Storefront time to launch because there is potential for Android to kill EExpedition before StoreFront launches.
							await Task.Delay(5000);
							
							// Sends message to kill application. 
							Messaging.Send(new KillApplicationMessage());
						});
					}
				}
				catch (Exception e)
				{
					// An exception here would otherwise be lost inside the fire-and-forget
					// main-thread callback.
					Logger.LogException(e);
				}
			});
			
		}

		/// <summary>
		/// Handles the check application usability command.
		/// </summary>
		/// <param name="cmd">The command.</param>
		private void HandleCheckApplicationUsabilityCommand([NotNull]CheckApplicationUsabilityCommand cmd)
		{
			// Wake up the backgrond worker task and ask it to do the checking
			_backgroundAutoResetEvent.Set();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Order matters: the reason is cleared first, state is decided from the data, and a
		/// trailing refresh runs only when the saved data was used without refreshing.
		/// </summary>
		[ItemNotNull]
		private async Task RefreshApplicationUsablityStateTask()
		{
			try
			{
				// Reset application unsable reason
				this.ApplicationUnusableReason = null;

				// Reference if we should perform a second test checking the application state later in the method
				var wasInitialSetupRequired = false;

				// Now get the application version data if required
				if (_isInitialUsabilityTest &&
					ApplicationInformation.Current.ApplicationState.VersionData != null &&
					ApplicationInformation.Current.ApplicationState.VersionData.IsValid() &&
					!ApplicationInformation.Current.ApplicationState.VersionData.IsUpdateRequired)
				{
					// There was a valid version data from last time, don't wait, go through at least one pass
					// to refresh the applicaton version data.
				}
				else
				{
					// If application version data needs to be set up, wait and refresh it after sending the message and so we can
					// set the usability info
					wasInitialSetupRequired = true;

					// Sent only when the caller must wait for the server, so listeners can show a
					// busy state.
					Messaging.Send(new ApplicationUsabilityTestingStartedEvent(_isInitialUsabilityTest));

					// Refresh the app_state verison data and wait
					await RefreshApplicationStateVersionData().ConfigureAwait(false);
				}

				// Now update the usability state
				if (ApplicationInformation.Current.ApplicationState.VersionData == null ||
					!ApplicationInformation.Current.ApplicationState.VersionData.IsValid())
				{
					// We weren't able to get any data from the server, so mark the application unusable
					MarkApplicationUnusable(Nitrogen.Common.ApplicationUnusableReason.UnableToGetCurrentVersionFromServer);
				}
				else if (ApplicationInformation.Current.ApplicationState.VersionData.IsUpdateRequired)
				{
					// The server is requiring an update, so mark the application unusable
					MarkApplicationUnusable(Nitrogen.Common.ApplicationUnusableReason.UpdateRequired);
				}
				else
				{
					// We got a valid version data from the server, we don't require an update, so mark the application usable
					// the version data is probably good.
					MarkApplicationUsable(ApplicationInformation.Current.ApplicationState.VersionData.IsUpdateAvailable);
				}

				// Perform another pass right away to make certain we have the latest details after being awaken.  This
				// is to prevent a case where we test for application usability after the timer expired but we didn't succeed
				// to get all the data prior to the timer going off, and the re-test didn't occur.  By retesting right away
				// after the timer has expired, we can try to correct the condition immediately and don't have to wait
				// for another N hours to retest.
				if (!wasInitialSetupRequired)
				{
					// This refresh updates stored data but not the usable flag, so a change it
					// finds is reported on the next pass.
					await RefreshApplicationStateVersionData().ConfigureAwait(false);
				}

				// No longer the initial usability test has occured, keep testing at N hour intervals
				_isInitialUsabilityTest = false;
			}
			catch (Exception e)
			{
				Logger.LogException(e);
			}
		}

		/// <summary>
		/// Refreshes the application usablity state, reusing a refresh that is still running.
		/// </summary>
		/// <returns>The task of the running refresh.</returns>
		public Task RefreshApplicationUsablityState()
		{
			// A null or completed task starts a new refresh; while one is running, callers share
			// it instead of hitting the server twice.
			if (_refreshApplicationStateVersionDataTask?.IsCompleted ?? true)
			{
				_refreshApplicationStateVersionDataTask = RefreshApplicationUsablityStateTask().ContinueWithSafely(null, null, "RefreshApplicationUsablityState");
			}

			return _refreshApplicationStateVersionDataTask;
		}

		#endregion

		#region Check/Refresh Usability Methods

		/// <summary>
		/// Refresh application state verison data.
		/// </summary>
		[ItemNotNull]
		private async Task RefreshApplicationStateVersionData()
		{
			await Container.Current.Resolve<IVersionCheckingService>().RefreshApplicationStateVersionDataFromServer().ConfigureAwait(false);
		}

		/// <summary>
		/// Marks the application unusable for the specified reason.
		/// </summary>
		/// <param name="reason">The reason.</param>
		private void MarkApplicationUnusable(ApplicationUnusableReason reason)
		{
			IsApplicationUsable = false;
			// The flag and reason are set before the event goes out so handlers reading the
			// properties see the new state.
			ApplicationUnusableReason = reason;

			Messaging.Send(new ApplicationUnusableEvent(reason));
		}

		/// <summary>
		/// Marks the application as usable.
		/// </summary>
		/// <param name="updateAvailable">if set to <c>true</c> [update available].</param>
		private void MarkApplicationUsable(bool updateAvailable)
		{
			IsApplicationUsable = true;

			// The unusable reason is already cleared at the start of each pass, so it stays null
			// here.
			Messaging.Send(new ApplicationUsableEvent(updateAvailable));
		}
		#endregion

	}
}
