/*
 * Creates a gaming table from the form: Save serializes the bound tables DTO to JSON, posts it to
 * the tables API and reports the outcome in a snackbar. Only a success status returns to the list
 * through Cancel; a bad request, any other status or a thrown request error keeps the page and
 * what was typed.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Newtonsoft.Json;
using System.Net;
using System.Text;
using CYDAREL.Admin.Models.TablesForgamersDTOs;

namespace CYDAREL.Admin.Pages.TablesForGamersPages
{
    [Route("/tablesforgamers/add")]
    public partial class Add : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigation { get; set; }

        private TablesForGamersDto tables = new();

        private void Cancel()
        {
            navigation.NavigateTo("/tablesforgamers", forceLoad: false);
        }

        /// <summary>
        /// Being async void, this click handler is never awaited, so an exception from PostAsync is
        /// caught here.
        /// </summary>
        private async void Save()
        {
            var content = new StringContent(JsonConvert.SerializeObject(tables), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                response = await httpClient.PostAsync("https://localhost:7010/api/tablesforgamers", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                // Returning here skips the status checks, because response was never assigned.
                return;
            }

            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Table added successfully!", Severity.Success);
                // Cancel also serves as the way back to the list after a successful add.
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
