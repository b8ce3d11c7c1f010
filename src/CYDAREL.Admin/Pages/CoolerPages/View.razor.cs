/*
 * Loads one cooler for display. When the component initializes it requests the cooler for the
 * given Id from the local API. Only when the status is a success does it replace the empty
 * CoolerDTO with the parsed body.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using System.Net.Http;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.CoolerDTOs;
using Microsoft.JSInterop;
using CYDAREL.Admin.Models;

namespace CYDAREL.Admin.Pages.CoolerPages
{
    public partial class View
    {
        [CascadingParameter] MudDialogInstance MudDialog { get; set; } = default!;
        [Inject] private HttpClient httpClient { get; set; } = default!;
        [Parameter] public string Id{ get; set; }
        /// <summary>
        /// Starts as an empty DTO, so its fields read as defaults until the response arrives, and
        /// they stay that way when the request does not succeed.
        /// </summary>
        CoolerDTO cooler = new CoolerDTO();

        protected override async Task OnInitializedAsync()
        {


            var response = await httpClient.GetAsync($"https://localhost:7010/api/cooler/{Id}");
            if (response.IsSuccessStatusCode)
            {
                // ReadFromJsonAsync uses web defaults, so JSON keys such as bearing_type still
                // fill Bearing_type whatever their case.
                cooler = await response.Content.ReadFromJsonAsync<CoolerDTO>();
            }
        }
    }

}
