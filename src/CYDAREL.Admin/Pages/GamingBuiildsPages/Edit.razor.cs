/*
 * Loads one gaming build by Id for editing and sends the edited object back with a PUT.
 * OnInitializedAsync fills the gamingBuilds field that the markup edits, and Save serializes that
 * same field and turns the response status into a snackbar message. Cancel is also the way back to
 * the list after a success or a not-found answer.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Newtonsoft.Json;
using System.Net;
using System.Text;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.GamingBuildsDTOs;

namespace CYDAREL.Admin.Pages.GamingBuiildsPages
{
    public partial class Edit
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
        /// The read DTO carries the id that the PUT body needs and the pictures, which go back
        /// unchanged.
        /// </summary>
        private GamingBuildsDTO gamingBuilds = new GamingBuildsDTO();

        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync($"https://localhost:7010/api/gamingBuilds/{Id}");
            if (response.IsSuccessStatusCode)
            {
                // A null JSON body keeps the existing empty DTO instead of replacing it with null.
                // On a failed status the empty DTO also stays.
                gamingBuilds = await response.Content.ReadFromJsonAsync<GamingBuildsDTO>() ?? gamingBuilds;
            }
        }

        private void Cancel()
        {
            navigation.NavigateTo("/gamingBuilds");
        }

        private async void Save()
        {
            // Newtonsoft attributes on the DTO shape this body, while loading read it with
            // System.Text.Json.
            var content = new StringContent(JsonConvert.SerializeObject(gamingBuilds), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                // Only the send is inside the try. An exception such as a failed connection ends
                // Save after one error message.
                response = await httpClient.PutAsync("https://localhost:7010/api/gamingBuilds", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }

            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Gaming build updated successfully!", Severity.Success);
                Cancel();
            }
            else if (response.StatusCode == HttpStatusCode.NotFound)
            {
                Snackbar.Add("Gaming build not found. Please try again!", Severity.Warning);
                // A missing record also leaves the page, since there is nothing left to edit.
                Cancel();
            }
            else if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                // Only a bad request keeps the user on the form, with the edits intact, so they
                // can be corrected and saved again.
                Snackbar.Add("Informations isn't valid", Severity.Warning);
            }
            else
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
            }
        }
    }
}
