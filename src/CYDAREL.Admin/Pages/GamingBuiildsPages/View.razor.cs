/*
 * Fetches one gaming build by Id from a fixed localhost API as the dialog component initializes,
 * keeping an empty DTO unless the request succeeds.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.GamingBuildsDTOs;

namespace CYDAREL.Admin.Pages.GamingBuiildsPages
{
    public partial class View
    {
        [CascadingParameter]
        private MudDialogInstance MudDialog { get; set; }
        [Inject]
        private HttpClient httpClient { get; set; }
        [Parameter]
        public string Id { get; set; }


        /// <summary>
        /// Starts non-null so the markup can render before the request finishes.
        /// </summary>
        private GamingBuildsDTO gamingBuilds = new GamingBuildsDTO();

        protected override async Task OnInitializedAsync()
        {
            var httpResponse = await httpClient.GetAsync($"https://localhost:7010/api/gamingBuilds/{Id}");
            // A non-success status leaves the empty DTO in place and reports no error.
            if (httpResponse.IsSuccessStatusCode)
            {
                // A null JSON body keeps the empty DTO, since the markup reads its fields.
                gamingBuilds = await httpResponse.Content.ReadFromJsonAsync<GamingBuildsDTO>() ?? gamingBuilds;

            }
        }
    }
}
