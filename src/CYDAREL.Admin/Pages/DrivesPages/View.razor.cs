/*
 * When the component initializes, it fetches one drive by Id from the local API and keeps it in
 * drives for display in a MudBlazor dialog; a non-success response leaves the empty default in
 * place.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.DrivesDTOs;

namespace CYDAREL.Admin.Pages.DrivesPages
{
    public partial class View
    {
        [CascadingParameter] MudDialogInstance MudDialog { get; set; }

        [Parameter]
        public string Id { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        /// <summary>
        /// Starts non-null so the markup can render before the fetch finishes.
        /// </summary>
        private DrivesDTO drives = new DrivesDTO();

        protected async override Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync($"https://localhost:7010/api/drives/{Id}");

            if (response.IsSuccessStatusCode)
            {
                drives = await response.Content.ReadFromJsonAsync<DrivesDTO>();
            }
        }
    }
}
