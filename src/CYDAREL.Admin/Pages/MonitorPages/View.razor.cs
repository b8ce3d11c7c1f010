/*
 * Loads one monitor by its Id from the admin API when the dialog component initializes, and keeps
 * it in a field.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Newtonsoft.Json;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.MonitorDTOs;

namespace CYDAREL.Admin.Pages.MonitorPages
{
    public partial class View
    {
        [CascadingParameter]
        MudDialogInstance MudDialog { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Parameter] public string Id { get; set; }

        /// <summary>
        /// Starts as an empty instance, so the field is non-null before the request completes.
        /// </summary>
        private MonitorDto monitor = new();
        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync("https://localhost:7010/api/monitors/" + Id);
            // On a non-success status the empty monitor stays in place.
            if (response.IsSuccessStatusCode)
            {
                monitor = await response.Content.ReadFromJsonAsync<MonitorDto>();
            }
               
        }
    }
}
