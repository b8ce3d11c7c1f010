/*
 * Backs a form for creating a mouse pad. Save serializes the mousePad model to JSON, POSTs it to
 * the mouse pads API and reports the outcome in a snackbar. A request that throws, such as when
 * the server is unreachable, is caught and reported without leaving the page. Cancel returns to
 * the list and is reused after a successful save.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.RenderTree;
using MudBlazor;
using Newtonsoft.Json;
using System.Net;
using static System.Net.WebRequestMethods;
using CYDAREL.Admin.Models.MousePadDTOs;
using System.Text;

namespace CYDAREL.Admin.Pages.MousePadPages
{
    public partial class Add : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private NavigationManager navigation { get; set; }

        /// <summary>
        /// Save posts this object's state as it is at call time; it is never reset here.
        /// </summary>
        AddMousePadsDTO mousePad = new AddMousePadsDTO();

        List<string> errors = new List<string>();

        private void Cancel()
        {
            navigation.NavigateTo("/mousePads");
        }

        private async void Save()
        {
            var content = new StringContent(JsonConvert.SerializeObject(mousePad), Encoding.UTF8, "application/json");

            HttpResponseMessage response;
            // Only the send is guarded. A thrown request ends Save with an error, so the status
            // checks below run only when a response arrived.
            try
            {
                response = await httpClient.PostAsync("https://localhost:7010/api/mousePads", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }

            // Every outcome shows a snackbar; only success returns to the list, so a rejected
            // form stays open for correction.
            if (response.IsSuccessStatusCode == true)
            {
                Snackbar.Add("MousePad added successfully!", Severity.Success);
                // Reuses Cancel's navigation so success lands on the list page.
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
