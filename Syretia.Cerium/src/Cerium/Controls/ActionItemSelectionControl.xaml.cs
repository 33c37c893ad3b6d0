/*
 * A Xamarin.Forms grid that builds its own view model, binds to it, and forwards action-item and
 * vehicle click messages to that view model's handlers, with Reset delegating to it.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syretia.Cerium.ViewModels;
using Syretia.Cerium.Contracts.Messages.Events;
using CalveTor.Nitrogen.Common.Helpers;

namespace Syretia.Cerium.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ActionItemSelectionControl : Grid
    {
        #region Private Fields
        private readonly ActionItemSelectionControlViewModel _viewModel;
        #endregion

        public ActionItemSelectionControl()
        {
            _viewModel = new ActionItemSelectionControlViewModel();
            // The binding context is set before InitializeComponent, so the XAML bindings resolve
            // against this view model.
            BindingContext = _viewModel;

            SubscribeToMessages();

            InitializeComponent();
        }

        /// <summary>
        /// Listens for viewmodel messages
        /// </summary>
        private void SubscribeToMessages()
        {
            // Clears any earlier registration for this control before subscribing again.
            UnsubscribeFromMessages();

            // The control itself is the subscriber key, while the view model's methods handle the
            // events.
            Messaging.Subscribe<ActionItemClickEvent>(this, _viewModel.HandleActionItemClickEvent);
            Messaging.Subscribe<VehicleClickEvent>(this, _viewModel.HandleVehicleClickEvent);
        }

        /// <summary>
        /// Stops listening for viewmodel messages
        /// </summary>
        private void UnsubscribeFromMessages()
        {
            Messaging.Unsubscribe<ActionItemClickEvent>(this);
            Messaging.Unsubscribe<VehicleClickEvent>(this);
        }

        #region Public Methods

        public void Reset()
        {
            // Any reset state lives in the view model.
            _viewModel.Reset();
        }
        #endregion
    }
}
