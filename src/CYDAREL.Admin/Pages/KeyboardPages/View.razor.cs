/*
 * Loads one keyboard by its Id from a local API when the component initializes, and keeps the
 * result in a field for rendering inside a MudBlazor dialog.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.Net.Http.Json;
using System.Text.Json;
using CYDAREL.Admin.Models.KeyboardDTOs;

namespace CYDAREL.Admin.Pages.KeyboardPages
{
    public partial class View
    {
        /// <summary>
        /// Starts as an empty DTO so the page can render before the request finishes; it stays
        /// empty on a non-success status.
        /// </summary>
        private KeyboardDto keyboard = new KeyboardDto();

        [Inject] private HttpClient httpClient { get; set; }

        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }

        [Parameter] public string Id { get; set; }

        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync($"https://localhost:7010/api/keyboards/{Id}");

            // Failed responses are ignored without any error shown.
            if (response.IsSuccessStatusCode)
            {
                keyboard = await response.Content.ReadFromJsonAsync<KeyboardDto>();
            }
        }
    }
}
