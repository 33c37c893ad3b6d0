/*
 * Starts the Carbonite workflow client as an app head would: files and database in a temporary
 * folder, connectivity offline, and a fixed signed-in subject. One workflow is then driven through
 * its pages as a user would: started from a list item's command, the entry filled, and Yes, Next
 * and Submit tapped. Afterwards the test reads the upload store and the exported data file to
 * check that the finished workflow waits for upload with the captured values and the subject. The
 * constructor registers platform services before StartApplication runs the start-up. Dispose
 * restores the console and resets the process-wide messenger and container.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using CalveTor.Nitrogen.Carbonite.Portable;
using CalveTor.Nitrogen.Carbonite.Portable.Contracts;
using CalveTor.Nitrogen.Carbonite.Portable.Controls;
using CalveTor.Nitrogen.Carbonite.Portable.Dtos;
using CalveTor.Nitrogen.Carbonite.Portable.Services;
using CalveTor.Nitrogen.Carbonite.Portable.TransferClient;
using CalveTor.Nitrogen.Carbonite.Portable.ViewModels;
using CalveTor.Nitrogen.Carbonite.Portable.Views;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Data.Oxide;
using CalveTor.Nitrogen.Common.Location.Contracts;
using CalveTor.Nitrogen.Common.Services;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Sqlite.Common;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Xamarin.Forms;
using Xunit;

namespace Tests
{
    /// <summary>Tenant settings of an app that runs Carbon workflows.</summary>
    public class CarboniteTestSettings : TestSettings, ICarboniteSettings
    {
        /// <summary>
        /// Uploader settings that the settings interface requires; the test runs offline, so no
        /// upload uses them.
        /// </summary>
        public double CarboniteWorkflowUploaderBandwidthUtilization { get; set; } = 0.4;
        public int CarboniteDaysToKeepUploadedWorkflows { get; set; } = 7;
    }

    /// <summary>
    /// An empty styling resource, registered so controls that resolve a styling service find one.
    /// </summary>
    public class TestStylingResource : StylingResourceBase { }

    /// <summary>The head's task listeners, with nothing to continue.</summary>
    public class NoTaskListeners : ICarboniteTaskListener, ILocationTaskListener
    {
        /// <summary>
        /// Every listener property returns null. One instance serves both the Carbonite and the
        /// location registrations in StartApplication.
        /// </summary>
        public ITaskContinuationListener StartWorkflowDataUploaderListener => null;
        public ITaskContinuationListener StopWorkflowDataUploaderListener => null;
        public ITaskContinuationListener StartLocationListener => null;
        public ITaskContinuationListener StopLocationListener => null;
    }

    /// <summary>
    /// The Carbonite client started as a head starts it (Nitrogen, then Carbonite.Init), offline, with
    /// files on disk in a temporary folder. A workflow is started from the workflows page, filled in
    /// through its controls and submitted; it must then wait in the upload store.
    /// </summary>
    [Collection("Nitrogen")]
    public sealed class CarboniteTests : IDisposable
    {
        /// <summary>
        /// Given to the startable workflow; the queued upload item must carry the same package id,
        /// and the in-progress lookup uses it too.
        /// </summary>
        private static readonly Guid PackageId = new Guid("6f1c2a9e-3b4d-4e5f-8a7b-9c0d1e2f3a4b");
        /// <summary>
        /// The subject the token authentication service signs in as; the export's
        /// CapturedBySubjectId must equal it.
        /// </summary>
        private const string Subject = "0a7e5b1c-0000-4000-8000-000000000003";

        /// <summary>An Android presentation for Data/SimpleWorkflow.xml: the Capture step shows both items.</summary>
        internal const string Presentation = @"<presentations><carbonModelHasPresentations>
  <presentation Id='00000000-0000-0000-0000-000000000050' targets='AndroidPhone'><stepPresentations><presentationHasStepPresentations>
    <stepPresentation Id='00000000-0000-0000-0000-000000000051' caption='Your details'>
      <dataCaptureStep><stepPresentationReferencesDataCaptureStep><dataCaptureStep Id='00000000-0000-0000-0000-000000000021' /></stepPresentationReferencesDataCaptureStep></dataCaptureStep>
      <presentationItems><stepPresentationHasPresentationItems>
        <freeStringDataItemPresentation Id='00000000-0000-0000-0000-000000000052' caption='Full name' displayArea='Page'>
          <freeStringDataItem><freeStringDataItemPresentationReferencesFreeStringDataItem><freeStringDataItem Id='00000000-0000-0000-0000-000000000011' /></freeStringDataItemPresentationReferencesFreeStringDataItem></freeStringDataItem></freeStringDataItemPresentation>
        <booleanDataItemPresentation Id='00000000-0000-0000-0000-000000000053' caption='Approved' displayArea='Page' presentationType='Buttons' trueButtonText='Yes' falseButtonText='No'>
          <booleanDataItem><booleanDataItemPresentationReferencesBooleanDataItem><booleanDataItem Id='00000000-0000-0000-0000-000000000013' /></booleanDataItemPresentationReferencesBooleanDataItem></booleanDataItem></booleanDataItemPresentation>
      </stepPresentationHasPresentationItems></presentationItems>
    </stepPresentation>
  </presentationHasStepPresentations></stepPresentations></presentation>
</carbonModelHasPresentations></presentations>";

        /// <summary>
        /// Each test instance gets its own temporary folder, which the file service and the
        /// database platform service share; Dispose deletes it.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory("carbonite-tests").FullName;
        private readonly DiskFileService _files;
        /// <summary>
        /// Console output is captured here so a failed wait or assert can print the framework's
        /// log.
        /// </summary>
        private readonly StringWriter _log = new StringWriter();
        /// <summary>
        /// The original console writer, restored in Dispose so later tests in the process write to
        /// it again.
        /// </summary>
        private readonly TextWriter _console = Console.Out;

        public CarboniteTests()
        {
            // Synchronized because the services may log from background tasks while the test reads
            // the writer.
            Console.SetOut(TextWriter.Synchronized(_log)); // the framework's Logger writes here
            _files = new DiskFileService(_folder);
            // Forms is initialised before any page or control is created below.
            Forms.Init(null, null);
            // SimpleIoc and Messenger are process-wide. Resetting them drops registrations and
            // subscribers left by other tests in the Nitrogen collection, whose tests xUnit runs
            // one at a time.
            SimpleIoc.Default.Reset();
            Messenger.Reset();
            // A factory over the one instance, so every resolve sees the folder the test writes
            // the workflow package into.
            Container.Current.Register<IFileService>(() => _files);
            Container.Current.Register<IDatabaseService, DatabaseService>();
            Container.Current.Register<IHardwareService, FixedHardwareService>();
            Container.Current.Register<IConnectivityService, ConnectivityService>();
            Container.Current.Register<IStylingResourceService, TestStylingResource>();
            // The platform-side services the portable code looks up through DependencyService.
            // Connectivity is offline, so the client works only from local files and the database.
            DependencyService.RegisterSingleton<IDatabasePlatformService>(new TempDatabasePlatformService(_folder));
            DependencyService.Register<IApplicationPlatformService, FixedVersionPlatformService>();
            DependencyService.RegisterSingleton<IConnectivityPlatformService>(new OfflineConnectivityPlatformService());
            // Fixes the signed-in subject to Subject, which the exported data records as the
            // capturing user.
            DependencyService.RegisterSingleton<IAuthenticationPlatformService>(TokenAuthenticationPlatformService.ForSubject(Subject));
        }

        public void Dispose()
        {
            // Restores the console, then clears the process-wide messenger and container. The
            // folder delete ignores an IOException, so a file still held open does not fail the
            // test.
            Console.SetOut(_console);
            Messenger.Reset();
            SimpleIoc.Default.Reset();
            try { Directory.Delete(_folder, true); } catch (IOException) { }
        }

        /// <summary>The start-up of a head of a workflow app (see Silicon's MainActivity and App).</summary>
        private static void StartApplication()
        {
            // The same settings object feeds both the Helium settings update and the application
            // information registration.
            var defaults = new CarboniteTestSettings { OxygenUrl = "https://oxygen.example" };
            CompositionRoot.UpdateHeliumSettings(defaults);
            // Follows the head's order: Helium settings, CompositionRoot.Init and the application
            // information first, then the Carbon and SAS configuration and the task listeners,
            // then Carbonite.Init, and Oxide.Init last.
            CompositionRoot.Init();
            CompositionRoot.RegisterApplicationInformation(new TestTenant(), new ApplicationState(), defaults);
            Container.Current.Register<CarbonConfiguration>();
            // A factory, so each resolve builds a new configuration holding these two addresses.
            Container.Current.Register(() => new SasTokenConfiguration
            {
                BlobStoreSasTokenConfiguration = new BlobStoreSasTokenConfiguration { TokenGenerationClientUrl = new Uri("https://sas.example") },
                ServiceBusSasTokenConfiguration = new ServiceBusSasTokenConfiguration { NamespaceName = "https://bus.example" },
            });
            var listeners = new NoTaskListeners();
            Container.Current.Register<ILocationTaskListener>(() => listeners);
            Container.Current.Register<ICarboniteTaskListener>(() => listeners);
            Carbonite.Init();
            Oxide.Init(new OAuth2Settings());
        }

        [Fact]
        public async Task WorkflowStartedFromWorkflowsPage_IsCapturedCompletedAndHeldForUpload()
        {
            var app = new Application(); // the head loads the app, whose constructor starts the services
            StartApplication();
            // The presentation is appended to the definition's root and saved as Simple.workflow
            // in application data. That is the file name the startable view model and its supplier
            // read.
            var definition = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Data", "SimpleWorkflow.xml"));
            definition.Root.Add(XElement.Parse(Presentation));
            _files.WriteAllText("Simple.workflow", definition.ToString(), StorageLocation.ApplicationData); // where the model downloader stores packages
            app.MainPage = new WorkflowsPage();
            // Built by hand with the workflow, model and package values the model list would
            // otherwise supply.
            var startable = new StartableWorkflowViewModel
            {
                WorkflowName = "Simple", DisplayName = "Simple form", ModelName = "SimpleModel", ModelPackageId = PackageId,
                ModelVersion = "1.2.3", WorkflowFileName = "Simple.workflow", WorkflowSupplier = new WorkflowSupplier("Simple.workflow"),
            };

            startable.StartWorkflowCommand.Execute(null); // the list item's button
            // The command starts the workflow without waiting, so the test polls until the
            // workflow page is on the modal stack.
            var view = await Until(() => app.MainPage.Navigation.ModalStack.OfType<WorkflowView>().SingleOrDefault(), "the workflow page is pushed");
            // The only CarbonEntry is the Capture step's free string item, and it appears only
            // once the step's controls have been added.
            var entry = await Until(() => Descendants(view).OfType<CarbonEntry>().SingleOrDefault(), "the Capture step shows its controls");
            entry.Text = "Alice";
            // Yes is the true button text of the boolean presentation, so this tap sets Approved.
            await Tap(view, "Yes");
            await Tap(view, "Next");   // Capture -> Decide (approved) -> Accepted
            await Tap(view, "Submit"); // Accepted -> Done
            // Until needs a non-null class value, so an empty modal stack is turned into a string.
            await Until(() => app.MainPage.Navigation.ModalStack.Count == 0 ? "closed" : null, "the workflow page closes");

            var store = Container.Current.Resolve<ICarbonWorkflowManagementService>();
            // The only workflow completed in this test should be the next one handed out for
            // upload.
            var item = store.GetNextCarbonWorkflowItemForUpload();
            Assert.True(item != null, "no workflow waits for upload\n" + _log);
            // Comparing tuples checks the state, package id and workflow name in one assertion,
            // and a failure shows all three.
            Assert.Equal((CarbonWorkflowItemState.PendingUpload, PackageId, "Simple"), (item.WorkflowItemState, item.ModelPackageId, item.WorkflowInitiationName));
            var data = Assert.Single(item.UploadItems);
            // The single upload item is the data file. It carries the workflow instance id and is
            // still pending, since nothing uploads offline.
            Assert.Equal((item.WorkflowInstanceId, CarbonUploadItemType.Data, CarbonUploadItemState.Pending), (data.Id, data.CarbonUploadItemType, data.UploadState));
            Assert.Equal(item.WorkflowInstanceId, store.GetCarbonWorkflowItem(item.WorkflowInstanceId)?.WorkflowInstanceId);
            // A submitted workflow no longer counts as in progress for its package and name.
            Assert.Null(store.GetInProgressWorkflow(PackageId, "Simple"));

            // data.Path is the exported XML file on disk. Its root holds the captured data, the
            // instance id, the workflow name and the capture metadata.
            var exported = XDocument.Load(data.Path).Root;
            var person = exported.Element("CapturedData").Element("Person");
            Assert.Equal(("Alice", "True"), (person.Element("FullName").Value, person.Element("Approved").Value));
            Assert.Equal((item.WorkflowInstanceId.ToString(), "Simple", Subject),
                (exported.Element("Id").Value, exported.Element("WorkflowName").Value, exported.Element("MetaData").Element("CapturedBySubjectId").Value));
        }

        /// <summary>
        /// Taps the button with the text once the page shows it, as the user would (the page adds its
        /// controls one by one on the "main thread"; the button's command runs there too).
        /// </summary>
        private async Task Tap(Element page, string text)
        {
            // SingleOrDefault throws InvalidOperationException when two visible buttons share the
            // text. Until catches that and polls again, so a lasting duplicate ends in a timeout.
            var button = await Until(() => Descendants(page).OfType<Button>().SingleOrDefault(b => b.Text == text && b.IsVisible), $"the page shows a '{text}' button");
            ((IButtonController)button).SendClicked();
        }

        /// <summary>
        /// Walks the logical tree depth-first, each child before its own descendants. The walk is
        /// lazy, so a tree that changes while it is being walked can throw, which Until absorbs.
        /// </summary>
        internal static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(c => new[] { c }.Concat(Descendants(c)));

        private async Task<T> Until<T>(Func<T> probe, string what) where T : class
        {
            // Up to 300 tries 50 ms apart, about 15 seconds.
            for (var waited = 0; waited < 15000; waited += 50)
            {
                T value;
                // A null result or an InvalidOperationException both count as not yet, so the
                // probe is tried again after the delay.
                try { value = probe(); }
                catch (InvalidOperationException) { value = null; } // the page was changing under the look-up
                if (value != null)
                    return value;
                await Task.Delay(50);
            }
            // The timeout message carries the captured framework log to show how far the client
            // got.
            throw new TimeoutException($"Timed out waiting until {what}. Log:\n{_log}");
        }
    }
}
