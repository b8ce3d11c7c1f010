/*
 * Edits an existing mouse pad chosen by the route Id. On initialization the record is fetched and
 * its fields are copied into an UpdateMousePadsDTO form model. Save PUTs that model as JSON and
 * reports the result in a snackbar. Success and not-found both return to the list, a bad request
 * keeps the form open, and any other status shows an error. If the initial fetch does not succeed,
 * the form keeps the empty default model.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.RenderTree;
using MudBlazor;
using Newtonsoft.Json;
using System.Net;
using static System.Net.WebRequestMethods;
using CYDAREL.Admin.Models.MousePadDTOs;
using System.Text;
using System.Net.Http.Json;

namespace CYDAREL.Admin.Pages.MousePadPages
{
    public partial class Edit : ComponentBase
    {
        [Parameter]
        public string Id { get; set; }

        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private NavigationManager navigation { get; set; }

        /// <summary>
        /// Starts empty so the page can render before OnInitializedAsync completes, and stays empty
        /// if the load fails.
        /// </summary>
        UpdateMousePadsDTO mousePad = new UpdateMousePadsDTO();

        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync($"https://localhost:7010/api/mousepads/{Id}");
            // A non-success status leaves the default model with no message. An exception from
            // GetAsync is not caught here.
            if (response.IsSuccessStatusCode)
            {
                var result = await response.Content.ReadFromJsonAsync<MousePadsDTO>();
                // ID must be copied because the PUT URL carries no id. The body is the only place
                // that identifies which record to update.
                mousePad = new UpdateMousePadsDTO
                {
                    ID = result.ID,
                    Name = result.Name,
                    BrandName = result.BrandName,
                    Price = result.Price,
                    Dimensions = result.Dimensions,
                    Material = result.Material,
                    Description = result.Description
                };
            }
        }

        private void Cancel()
        {
            navigation.NavigateTo("/mousepads");
        }

        private async void Save()
        {
            var content = new StringContent(JsonConvert.SerializeObject(mousePad), Encoding.UTF8, "application/json");

            HttpResponseMessage response;
            // Guarding the send turns a failed connection into an error snackbar and an early
            // return instead of reaching the status checks.
            try
            {
                response = await httpClient.PutAsync("https://localhost:7010/api/mousepads", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }

            if (response.IsSuccessStatusCode == true)
            {
                Snackbar.Add("Mouse pad updated successfully!", Severity.Success);
                Cancel();
            }
            else if (response.StatusCode == HttpStatusCode.NotFound)
            {
                // Unlike a bad request, a missing record sends the user back to the list, since
                // the form has nothing left to update.
                Snackbar.Add("Mouse pad not found. Please try again!", Severity.Warning);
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
