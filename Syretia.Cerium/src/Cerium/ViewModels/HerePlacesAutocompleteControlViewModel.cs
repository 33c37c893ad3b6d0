/*
 * Builds an auto-suggest query URL from the typed text and the given settings and fetches the JSON
 * with one shared `HttpClient`. The JSON is deserialised, and the line-break markup in each
 * place's vicinity is turned into a comma. The list is then published and the results panel shown.
 * Any failure is logged and leaves the earlier results and visibility as they were.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using GalaSoft.MvvmLight;
using Newtonsoft.Json;
using Syretia.Cerium.Contracts.Dtos;
using CalveTor.Nitrogen.Common.Diagnostic;

namespace Syretia.Cerium.ViewModels
{
    /// <summary>
    /// The places the HERE auto-suggest service offers for the text typed, shown under the search
    /// bar.
    /// </summary>
    public class HerePlacesAutocompleteControlViewModel : ViewModelBase
    {
        /// <summary>
        /// One client is kept for the life of the view model and reused for every search.
        /// </summary>
        private readonly HttpClient _client = new HttpClient();
        private bool _showSearchedResults;
        private List<HereMapsPlacesResult.HereMapsPlacesDto> _hereMapsPlacesResult;

        public bool ShowSearchedResults
        {
            get => _showSearchedResults;
            set
            {
                _showSearchedResults = value;
                RaisePropertyChanged(nameof(ShowSearchedResults));
            }
        }

        public List<HereMapsPlacesResult.HereMapsPlacesDto> HereMapsPlacesResult
        {
            get => _hereMapsPlacesResult;
            set
            {
                _hereMapsPlacesResult = value;
                RaisePropertyChanged(nameof(HereMapsPlacesResult));
            }
        }

        /// <summary>
        /// Only the search text is escaped; the other parts go into the query as they are given.
        /// </summary>
        public async void SearchHereMap(string searchText, string appId, string appCode, string autoSuggestUrl,
            string locationIn, string resultTypes, int pageSize)
        {
            try
            {
                // Example: "main st" becomes "main%20st" in the query, and a page size of 5
                // becomes "&size=5".
                var url = autoSuggestUrl + "?q=" + Uri.EscapeDataString(searchText) + "&result_types=" + resultTypes +
                          "&size=" + pageSize + "&in=" + locationIn + "&app_id=" + appId + "&app_code=" + appCode;
                var content = await _client.GetStringAsync(url).ConfigureAwait(false);
                var result = JsonConvert.DeserializeObject<HereMapsPlacesResult>(content);

                // A vicinity of "12 Main St<br/>Springfield" becomes "12 Main St, Springfield"; a
                // null vicinity stays null.
                foreach (var place in result.Results)
                    place.Vicinity = place.Vicinity?.Replace("<br/>", ", ");

                HereMapsPlacesResult = result.Results;
                // Results are shown only here; nothing in this class hides them again.
                ShowSearchedResults = true;
            }
            catch (Exception ex)
            {
                // Network and parse errors alike end here, so no exception leaves this async void
                // method.
                Logger.LogException(ex);
            }
        }
    }
}
