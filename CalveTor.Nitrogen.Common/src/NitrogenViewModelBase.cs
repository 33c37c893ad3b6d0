using GalaSoft.MvvmLight;
using CalveTor.Nitrogen.Common.Contracts.Dtos;
using Xamarin.Forms;
using CalveTor.Nitrogen.Common.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;

namespace CalveTor.Nitrogen.Common
{
    /// <summary>
    /// View model base. With the ability to display busy messages.
    /// Will set read only to opposite of busy, useful for when data is being saved or loaded.
    /// </summary>
    public class NitrogenViewModelBase : ViewModelBase
    {
        /// <summary>
        /// The backing field IsNotReadOnly.
        /// </summary>
        private bool _isNotReadOnly = true;

        /// <summary>
        /// The backing field for IsBusy.
        /// </summary>
        private bool _isBusy;

        /// <summary>
        /// The backing field for IsBusyDescription
        /// </summary>
        private string _isBusyDescription;

        /// <summary>
        /// Determines if a ViewModel is Busy.
        /// Will set read only flag to opposite of busy, useful for when data is being saved or loaded.
        /// </summary>
        public virtual bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                // Setting the same value again raises no notifications and leaves IsNotReadOnly
                // alone.
                if (_isBusy == value)
                {
                    return;
                }

                // IsNotReadOnly is updated before IsBusy is announced, so bindings see both values
                // consistent when the IsBusy change arrives.
                _isBusy = value;

                // set read only to opposite of busy
                IsNotReadOnly = !value;

                RaisePropertyChanged("IsBusy");
            }
        }

        /// <summary>
        /// The IsNotReadOnly flag.
        /// </summary>
        public bool IsNotReadOnly
        {
            get
            {
                return _isNotReadOnly;
            }

            // Private so it can only follow IsBusy; it always notifies, even when the value has
            // not changed.
            private set
            {
                _isNotReadOnly = value;
                RaisePropertyChanged("IsNotReadOnly");
            }
        }

        /// <summary>
        /// A message dispalyed during the busy function.
        /// </summary>
        public virtual string IsBusyDescription
        {
            get
            {
                return _isBusyDescription;
            }
            set
            {
                if (_isBusyDescription == value)
                {
                    return;
                }

                _isBusyDescription = value;
                RaisePropertyChanged("IsBusyDescription");
            }
        }

        /// <summary>
        /// Gets the default page padding based on the platform.
        /// </summary>
        public Thickness DefaultPagePadding
        {
            get
            {
                // Resolved on every read rather than cached, so the styling service must be
                // registered before a page binds to this.
                return Container.Current.Resolve<IStylingResourceService>().GetDefaultPagePadding();
            }
        }

        /// <summary>
        /// Sets the is busy flags.
        /// </summary>
        /// <param name="isBusy">if set to <c>true</c> we are busy.</param>
        /// <param name="isBusyDescription">The is busy description.</param>
        protected void SetIsBusyFlags(bool isBusy, string isBusyDescription = null)
        {
            // Busy is set before the message, so a view reacting to IsBusy may briefly show the
            // previous description.
            IsBusy = isBusy;
            IsBusyDescription = isBusyDescription;
        }

        /// <summary>
        /// Allows the ViewModel to execute any asynchronous initialization.
        /// </summary>
        public virtual void InitViewModel()
        {
        }
    }
}
