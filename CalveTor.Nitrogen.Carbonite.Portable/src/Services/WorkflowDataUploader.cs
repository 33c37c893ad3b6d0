/*
 * Drives background upload of workflow data. It builds an UploadClient over an Azure blob transfer
 * service and the workflow data provider, then starts or stops that client in response to
 * messages. Start and stop work runs on the exclusive scheduler of one
 * ConcurrentExclusiveSchedulerPair, so those tasks never run at the same time, and IsStarted turns
 * repeated commands into no-ops. When the client reports an invalid access token, the uploader
 * publishes an InvalidAccessTokenMessage and a stop command, which comes back through its own
 * subscription. It also answers identity token requests by reading the token from Oxide.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CalveTor.Carbon;
using CalveTor.Carbon.Contracts;
using CalveTor.Carbon.Data;
using CalveTor.Aluminum.Sas;
using CalveTor.Beryllium.ArgumentValidation;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Helpers;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts.Messages;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.ExtensionMethods;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide;

namespace CalveTor.Nitrogen.Carbonite.Portable.Services
{
    public class WorkflowDataUploader : IIdentityTokenProvider
    {
        private readonly ICarboniteTaskListener _carboniteListener;
        /// <summary>
        /// Shared by the start and stop handlers; its exclusive scheduler runs one queued task at a
        /// time, which serialises the changes to IsStarted.
        /// </summary>
        private readonly ConcurrentExclusiveSchedulerPair _scheduler;

        public UploadClient UploadClient { get; private set; }
        public ISharedAccessSignature SasProvider { get; }
        public IBlobTransferService BlobTransferService { get; }
        public IWorkflowDataProvider WorkflowDataProvider { get; }
        public SasTokenConfiguration BaseTokenConfiguration { get; }

        public WorkflowDataUploader(SasTokenConfiguration tokenConfiguration, ICarboniteTaskListener carboniteListener)
        {
            _carboniteListener = carboniteListener;
            _scheduler = new ConcurrentExclusiveSchedulerPair();

            BaseTokenConfiguration = tokenConfiguration;
            SasProvider = Container.Current.Resolve<SasService>();
            BlobTransferService = new AzureBlobTransferService(SasProvider);
            WorkflowDataProvider = Container.Current.Resolve<IWorkflowDataProvider>();
            // Must come after WorkflowDataProvider is resolved, because the setter casts that
            // provider; a setting outside 0..1 is ignored and the provider keeps its own default.
            BandwidthUtilization = Carbonite.CarboniteSettings.CarboniteWorkflowUploaderBandwidthUtilization;
            // The client is created before subscribing, so a start command that arrives as soon as
            // the subscriptions exist finds UploadClient set.
            InitializeUploadClient();
            SubscribeToMessages();
        }

        private void InitializeUploadClient()
        {
            UploadClient = new UploadClient(BlobTransferService, WorkflowDataProvider, BaseTokenConfiguration, this);
            UploadClient.WorkflowInstanceUploadErrorOccurred += OnUploadClientOnWorkflowInstanceUploadErrorOccurred;
            UploadClient.InvalidAccessTokenOccurred += OnInvalidAccessTokenOccurred;
        }

        private void SubscribeToMessages()
        {
            Messaging.Subscribe<StartWorkflowDataUploaderCommand>(this, HandleStartWorkflowDataUploaderCommand);
            Messaging.Subscribe<StopWorkflowDataUploaderCommand>(this, HandleStopWorkflowDataUploaderCommand);
        }

        private void HandleStartWorkflowDataUploaderCommand(StartWorkflowDataUploaderCommand command)
        {
            // The uploader work runs on the exclusive scheduler; only the listener continuation
            // runs outside it.
            Task.Factory.StartNew(() => StartUploader(), CancellationToken.None, TaskCreationOptions.None, _scheduler.ExclusiveScheduler).ContinueWithSafely(_carboniteListener.StartWorkflowDataUploaderListener, null, "HandleStartWorkflowDataUploaderCommand");
        }

        private void HandleStopWorkflowDataUploaderCommand(StopWorkflowDataUploaderCommand command)
        {
            Task.Factory.StartNew(() => StopUploader(), CancellationToken.None, TaskCreationOptions.None, _scheduler.ExclusiveScheduler).ContinueWithSafely(_carboniteListener.StopWorkflowDataUploaderListener, null, "HandleStopWorkflowDataUploaderCommand");
        }

        private void OnInvalidAccessTokenOccurred(object sender, EventArgs eventArgs)
        {
            try
            {
                Logger.LogError("Invalid access token", CarboniteLoggerHelper.GetBaseCarboniteAnnotation());

                Messaging.Send(new InvalidAccessTokenMessage(InvalidAccessTokenSource.WorkflowUpload));
                // This stop command is handled by this same instance, so the client is stopped on
                // the exclusive scheduler rather than inside this event handler.
                Messaging.Send(new StopWorkflowDataUploaderCommand());
            }
            catch (Exception e)
            {
                Logger.LogException(e, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
            }
        }

        private void OnUploadClientOnWorkflowInstanceUploadErrorOccurred(object sender, WorkflowInstanceUploadErrorEventArgs e)
        {
            Logger.LogException(e.Exception, CarboniteLoggerHelper.GetBaseCarboniteAnnotation());
        }

        public void SubmitWorkflow(WorkflowInstance workflow, CarbonModel model)
        {
            Validate.Argument(workflow, "workflow").IsNotNull().AndArgument(model, "model").IsNotNull();

            if (UploadClient == null)
                throw new InvalidOperationException("WorkflowDataUploader must be initialised before submitting workflow data. Call Initialize(tokenConfiguration) on this instance.");

            UploadClient.Upload(workflow, model);
        }

        public double BandwidthUtilization
        {
            // The cast needs the resolved provider to be the concrete WorkflowDataProvider; any
            // other IWorkflowDataProvider implementation throws InvalidCastException here.
            get { return ((WorkflowDataProvider) WorkflowDataProvider).BandwidthUtilization; }
            set
            {
                // Values outside 0..1 are dropped silently: 1.5 leaves the previous rate in place,
                // while 0.25 is stored and applies to image streams opened afterwards.
                if (value >= 0 && value <= 1)
                    ((WorkflowDataProvider) WorkflowDataProvider).BandwidthUtilization = value;
            }
        }

        public string GetIdentityToken()
        {
            return Oxide.Oxide.LoggedInAccessToken;
        }

        /// <summary>
        /// Worked out from Oxide on each read rather than cached.
        /// </summary>
        public bool IsTokenExpired => !Oxide.Oxide.HasValidToken();

        /// <summary>
        /// Changed only by StartUploader and StopUploader, which run on the exclusive scheduler.
        /// </summary>
        public bool IsStarted { get; private set; }

        private void StartUploader()
        {
            // A repeated start command returns early, so UploadClient.Start is called once per
            // start/stop cycle.
            if (IsStarted)
                return;
            
            UploadClient.Start();
            IsStarted = true;
        }

        private void StopUploader()
        {
            // A stop with no start before it does nothing, such as one sent by the invalid-token
            // handler before the uploader ran.
            if (!IsStarted)
                return;

            UploadClient.Stop();
            IsStarted = false;
        }
    }
}
