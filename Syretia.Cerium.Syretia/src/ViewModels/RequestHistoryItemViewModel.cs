/*
 * Wraps one request for display in a history list, copying its title, local creation time, state
 * name and optional vehicle description into string properties at construction. Each setter stores
 * the value, then calls RaisePropertyChanged with the property's name, so later assignments reach
 * bound views.
 */
using Syretia.Cerium.Contracts;
using Syretia.Cerium.Contracts.Dtos;
using Xamarin.Forms;

namespace Syretia.Cerium.Syretia.ViewModels
{
    public class RequestHistoryItemViewModel : CeriumViewModelBase
    {
        public RequestHistoryItemViewModel(RequestBase request)
        {
            Title = request.GetTitle();
            // Converts to local time before formatting; the argumentless ToString uses the current
            // culture's pattern, so the text varies with device settings.
            CreationDate = request.CreationDateTime.ToLocalTime().ToString();
            StateDetail = request.RequestStateBase.Name;
            // A request without a vehicle leaves AdditionalDetail null instead of throwing.
            AdditionalDetail = request.Vehicle?.LicensePlateNumberWithDescription;
        }


        private string _title;
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }


        private string _creationDate;
        public string CreationDate
        {
            get => _creationDate;
            set
            {
                _creationDate = value;
                RaisePropertyChanged(nameof(CreationDate));
            }
        }


        private string _additionalDetail;
        public string AdditionalDetail
        {
            get => _additionalDetail;
            set
            {
                _additionalDetail = value;
                RaisePropertyChanged(nameof(AdditionalDetail));
            }
        }

        private string _stateDetail;
        public string StateDetail
        {
            get => _stateDetail;
            set
            {
                _stateDetail = value;
                RaisePropertyChanged(nameof(StateDetail));
            }
        }

        /// <summary>
        /// The constructor doesn't fill this, so it stays null until a caller assigns it.
        /// </summary>
        private string _iconPath;
        public string IconPath
        {
            get => _iconPath;
            set
            {
                _iconPath = value;
                RaisePropertyChanged(nameof(IconPath));
            }
        }
    }
}
