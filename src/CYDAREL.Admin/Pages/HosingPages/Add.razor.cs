/*
 * Sends the housing form's model to the housings API as JSON and reports the result in a snackbar.
 * Save serializes the housing field and posts it, then maps the outcome. A thrown request error or
 * an unexpected status shows a server-error notice, and 400 shows a validation warning. A success
 * status shows a confirmation and returns to /housings through Cancel.
 */
using Microsoft.AspNetCore.Components;
using System.Net;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using MudBlazor;
using CYDAREL.Admin.Models.HousingDTOs;

namespace CYDAREL.Admin.Pages.HosingPages {
    public partial class Add : ComponentBase {
        AddHousingDto housing = new AddHousingDto();
        List<string> errors = new List<string>();

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private NavigationManager navigation { get; set; }
        private void Cancel() {
            navigation.NavigateTo("/housings");
        }

        /// <summary>
        /// Declared async void, so the caller does not await it. Only the PostAsync call sits
        /// inside the try, and an exception from it ends the method after the error notice.
        /// </summary>
        private async void Save() {
            var content = new StringContent(JsonConvert.SerializeObject(housing), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try {
                response = await httpClient.PostAsync("https://localhost:7010/api/housings", content);
            }
            catch (Exception) {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }
            if (response.IsSuccessStatusCode) {
                Snackbar.Add("Housing added successfully!", Severity.Success);
                // Only success navigates back to the case list, so the form stays when the data
                // was rejected.
                Cancel();
            }
            else if (response.StatusCode == HttpStatusCode.BadRequest) {
                Snackbar.Add("Informations isn't valid", Severity.Warning);
            }
            else {
                Snackbar.Add("Some problem with the server", Severity.Error);
            }
        }

    }
}
