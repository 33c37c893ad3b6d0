/*
 * Drives vehicle damage recording. RecordDamageCommand shows a VehicleDamagePage modally, bound to
 * this view model. ClosePageCommand sends a close message, builds a damage-count summary from the
 * VehicleDamageData held in the data instance and calls OnDataItemValueSet, which may advance the
 * workflow step.
 */
using System;
using System.Text;
using GalaSoft.MvvmLight.Command;
using CalveTor.Carbon;
using CalveTor.Carbon.Data;
using CalveTor.Nitrogen.Carbonite.Portable.Messages;
using CalveTor.Nitrogen.Carbonite.Portable.Views;
using CalveTor.Nitrogen.Common.Helpers;

namespace CalveTor.Nitrogen.Carbonite.Portable.ViewModels
{
    public class CarbonVehicleDamageViewModel : CarbonDataInstanceViewModel
    {
        //external data
        public string DamageSummary { get; set; }

        public CarbonVehicleDamageViewModel(Guid workflowInstanceId, DataInstance dataInstance, VehicleDamageDataItemPresentation presentation) : base(
            workflowInstanceId, dataInstance)
        {
        }

        private RelayCommand _closePageCommand;
        public RelayCommand ClosePageCommand => _closePageCommand ??
                                                (_closePageCommand = new RelayCommand(() =>
                                                {
                                                    // The close message goes out first; the summary and
                                                    // its change notification follow, and the
                                                    // auto-advance check comes last.
                                                    Messaging.Send(new VehicleDamageCloseCommand());
                                                    SetDamageSummary();
                                                    OnDataItemValueSet();
                                                }, () => CanClose));

        private void SetDamageSummary()
        {
            var statement = new StringBuilder();
            // Value must hold a VehicleDamageData with a Damages collection; with three entries
            // the summary reads "3 damages".
            var damageData = (VehicleDamageData)WorkflowDataInstance.Value;
            statement.Append($"{damageData.Damages.Count} damages");
            DamageSummary = statement.ToString();
            RaisePropertyChanged(nameof(DamageSummary));
        }

        /// <summary>
        /// Always true, so the close command is always executable.
        /// </summary>
        public bool CanClose => true;

        private RelayCommand _recordDamageCommand;
        public RelayCommand RecordDamageCommand => _recordDamageCommand ??
                                                   (_recordDamageCommand =
                                                       new RelayCommand(() =>
                                                       {
                                                           // The page is built on the calling thread and only
                                                           // the push is marshalled to the main thread;
                                                           // PushModalAsync runs without animation and its task
                                                           // is not awaited.
                                                           var page = new VehicleDamagePage(this);
                                                           Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                                                           {
                                                               Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(page, false);
                                                           });
                                                       }, () => CanRecordDamage));

        /// <summary>
        /// Always true, so recording is always available.
        /// </summary>
        public bool CanRecordDamage => true;
    }
}
