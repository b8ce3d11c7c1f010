/*
 * Loads one laptop from a local web API by the Id parameter when the dialog component initializes;
 * Blazor sets the injected HttpClient before OnInitializedAsync runs.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.LaptopDTOs;

namespace CYDAREL.Admin.Pages.LaptopPages
{
    public partial class View
    {
        [CascadingParameter] MudDialogInstance MudDialog { get; set; }

        [Parameter] public string Id { get; set; }

        /// <summary>
        /// Starts as an empty DTO so the markup has an object while the request is pending.
        /// </summary>
        private LaptopDto laptop = new LaptopDto();

        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync($"https://localhost:7010/api/laptops/{Id}");

            // On a non-success status, the empty laptop stays in place.
            if (response.IsSuccessStatusCode)
            {
                laptop = await response.Content.ReadFromJsonAsync<LaptopDto>();
            }
        }

        [Inject] HttpClient httpClient { get; set; }
    }
}
