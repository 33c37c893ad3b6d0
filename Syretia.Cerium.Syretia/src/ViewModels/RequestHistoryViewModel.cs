/*
 * Refresh resolves the request service on each call, asks for up to int.MaxValue of the latest
 * requests so none are cut off, wraps each in an item view model and replaces the whole list.
 * Setting Requests raises its change notification.
 */
using System.Collections.Generic;
using System.Linq;
using Syretia.Cerium.Contracts;
using CalveTor.Nitrogen.Common.Data.Container;

namespace Syretia.Cerium.Syretia.ViewModels
{
    /// <summary>
    /// The member's requests, newest first, read afresh from the request store on each Refresh.
    /// </summary>
    public class RequestHistoryViewModel : CeriumViewModelBase
    {
        private List<RequestHistoryItemViewModel> _requests;

        public bool ShouldShowToolbar => true;

        public List<RequestHistoryItemViewModel> Requests { get => _requests; set { _requests = value; RaisePropertyChanged(nameof(Requests)); } }

        public void Refresh()
        {
            var requests = Container.Current.Resolve<IRequestManagementService>().GetLatestRequest(int.MaxValue);
            Requests = requests.Select(r => new RequestHistoryItemViewModel(r)).ToList();
        }
    }
}
