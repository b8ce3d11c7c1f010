/*
 * Serves a page that posts a new mice record as JSON to a fixed local API address, reports the
 * outcome in a snackbar, and navigates back to the list only on success.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Newtonsoft.Json;
using System.Net;
using System.Text;
using CYDAREL.Admin.Models.MiceDTOs;

namespace CYDAREL.Admin.Pages.MicePages
{
    [Route("/mices/add")]
    public partial class Add
    {
        [Inject]
        private ISnackbar Snackbar { get; set; } = null!;

        [Inject]
        private HttpClient httpClient { get; set; } = null!;

        [Inject]
        private NavigationManager navigation { get; set; } = null!;
        
        /// <summary>
        /// Save serializes whatever this object holds at the moment of the call.
        /// </summary>
        private AddMiceDto mice = new AddMiceDto();
        private List<string> errors = new List<string>();

        private void Cancel()
        {
            // A successful Save ends here; after a 400 or a server error the entered details
            // stay for another try.
            navigation.NavigateTo("/mices");
        }

        private async void Save()
        {
            var content = new StringContent(JsonConvert.SerializeObject(mice), Encoding.UTF8, "application/json");

            HttpResponseMessage response;
            // Network failures surface as exceptions from PostAsync, not as a status code, so they
            // get the same message as a 5xx response.
            try
            {
                response = await httpClient.PostAsync("https://localhost:7010/api/mices", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }

            // Any 2xx counts as success; a 400 means the input was rejected, and every other
            // status is a server problem.
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Mice added successfully!", Severity.Success);
                // Reuses Cancel to navigate back to the list.
                Cancel();
            }
            else if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                Snackbar.Add("Informations isn't valid", Severity.Warning);
            }
            else
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
            }
        }
    }
}
