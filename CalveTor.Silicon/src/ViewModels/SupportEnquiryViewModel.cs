/*
 * Backs a support enquiry form where the user enters a contact number and details.
 * SendEmailCommand checks both, then builds a subject from the device id and a body with user,
 * device and connectivity details. It logs them, hands them to the device's e-mail composer and
 * closes the modal page. Reset empties both fields and runs from the constructor. ShowAlert and
 * PopPage log their errors rather than throw them, so a failed alert or pop leaves the screen as
 * it was.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Command;
using Plugin.Messaging;
using CalveTor.Nitrogen.Common;
using CalveTor.Nitrogen.Common.Data.Container;
using CalveTor.Nitrogen.Common.Diagnostic;
using CalveTor.Nitrogen.Common.Helpers;
using CalveTor.Nitrogen.Oxide;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common.Contracts.Messages;

namespace CalveTor.Silicon.ViewModels
{
    public class SupportEnquiryViewModel : SiliconViewModelBase
    {
        private string _enquiryDetail;
        private string _contactNumber;

        private RelayCommand _popPageCommand;
        private RelayCommand _sendEmailCommand;

        public SupportEnquiryViewModel()
        {
            Reset();
        }

        public void Reset()
        {
            // Empties both inputs so the form shows blank fields after a call.
            ClearValues();
        }



        private void ClearValues()
        {
            ContactNumber = null;
            EnquiryDetail = null;
        }

        private string GetEmailBody()
        {
            StringBuilder builder = new StringBuilder();
            builder.AppendLine("Stock App Enquiry");
            // The Person line appears only when a user name is known; the developer section always
            // lists the subject id, even when it is blank.
            if (!String.IsNullOrWhiteSpace(Oxide.LoggedInUsername))
            {
                builder.AppendLine("Person: " + Oxide.LoggedInUsername);
            }
            // The contact number and details are appended as typed; SendEmailCommand has already
            // required both to be non-blank.
            builder.AppendLine("Contact Number: " + ContactNumber);
            builder.AppendLine();
            builder.AppendLine("Details:");
            builder.AppendLine(EnquiryDetail);
            builder.AppendLine();
            builder.AppendLine("Developer information");
            builder.AppendLine("Logged in user: " + Oxide.LoggedInSubjectId);
            builder.AppendLine("Device Id: " + ApplicationInformation.Current.DeviceId);
            builder.AppendLine("Logical Device Id: " + ApplicationInformation.Current.LogicalDeviceId);
            IConnectivityService connectivity = Container.Current.Resolve<IConnectivityService>();
            builder.AppendLine($"Logical Device Id: {connectivity.ConnectionTypes}");
            builder.AppendLine("Connectivity");
            String state = connectivity.IsConnected
                             ? String.Format("Available (Metered: {0})", connectivity.IsMetered)
                             : "No Connection";
            builder.AppendLine("\tState: " + state);
            builder.AppendLine($"\tEnabled: {connectivity.HasConnectionEnabled}");

            // Each type is followed by ", ", leaving a trailing separator; with no types the
            // string is empty and the Types line is skipped.
            String connectionTypes = connectivity.ConnectionTypes.Aggregate(
                "",
                (current, connectionType) => current + (connectionType + ", "));

            if (!String.IsNullOrWhiteSpace(connectionTypes))
            {
                builder.AppendLine("\tTypes: " + connectionTypes);
            }

            return builder.ToString();
        }

        private string GetEmailSubject()
        {
            // The subject ends with the device id's string form, so enquiries from one device
            // share a subject.
            String deviceId = ApplicationInformation.Current.DeviceId.ToString();
            return "Syretia Yard App Enquiry " + deviceId;
        }

        public String EnquiryDetail
        {
            get { return _enquiryDetail; }
            set
            {
                _enquiryDetail = value;
                RaisePropertyChanged(() => EnquiryDetail);
            }
        }

        public String ContactNumber
        {
            get { return _contactNumber; }
            set
            {
                _contactNumber = value;
                RaisePropertyChanged(() => ContactNumber);
            }
        }

        public RelayCommand PopPageCommand
        {
            get
            {
                // Cached on first read; the async lambda lets the command await PopPage, whose
                // errors are logged inside it.
                return _popPageCommand ?? (_popPageCommand = new RelayCommand(async () => { await PopPage(); }));
            }
        }

        public RelayCommand SendEmailCommand
        {
            get
            {
                return _sendEmailCommand ?? (_sendEmailCommand = new RelayCommand(async () =>
                {
                    // The contact number is checked before the details, so only the first missing
                    // field is reported. When both are present the enquiry goes to the device's
                    // e-mail composer, if it can send.
                    if (String.IsNullOrWhiteSpace(ContactNumber))
                    {
                        ShowAlert("Support Enquiry", "Please provide a contact number");
                    }
                    else if (String.IsNullOrWhiteSpace(EnquiryDetail))
                    {
                        ShowAlert("Support Enquiry", "Please provide the details of the enquiry");
                    }
                    else if (CrossMessaging.Current.EmailMessenger.CanSendEmail)
                    {
                        await SendEmail(CrossMessaging.Current.EmailMessenger);
                    }
                    else
                    {
                        ShowAlert("Support Enquiry", "Unable to send an email from this device");
                    }

                }));
            }
        }

        public static void ShowAlert(String title, String message)
        {
            // Static and marshalled onto the main thread, so it can be called from any thread; the
            // alert itself is requested by a DisplayAlertMessage on Messaging.
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    var data = new DisplayAlertData(title, message, "OK");
                    Messaging.Send(new DisplayAlertMessage(data));
                }
                catch (Exception exception)
                {
                    // A failure building or sending the alert message is logged with the title and
                    // text and not rethrown.
                    Logger.LogException("Error displaying alert with " + title + " and " + message, exception);
                }
            });
        }

        private async Task SendEmail(IEmailTask emailTask)
        {
            //get Email subject
            string subject = GetEmailSubject();
            //get Email body 
            string body = GetEmailBody();
            // The log entry carries the full subject and body, tagged with an identifier
            // annotation of support-email.
            List<LoggerAnnotation> annotations = new List<LoggerAnnotation> { new LoggerAnnotation("identifier", "support-email") };
            Logger.LogInfo("Support Email " + subject + " => " + body, annotations);

            emailTask.SendEmail("stockapp@yardsupport.example", GetEmailSubject(), GetEmailBody());
            // After the message is handed to the composer, the form's modal page is closed.
            await PopPage();
        }

        private static async Task PopPage()
        {
            try
            {
                // Any exception from popping is logged and swallowed, so callers never see a
                // failed pop.
                await NavigationHelper.PopModalAsync();
            }
            catch (Exception ex)
            {
                Logger.LogException(ex);
            }
        }
    }
}
