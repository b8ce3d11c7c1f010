/*
 * Fetches one TablesForGamersDto by Id and shows it inside a MudBlazor dialog, whose instance
 * cascades in from the parent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using CYDAREL.Admin.Models.TablesForgamersDTOs;
using Newtonsoft.Json;
namespace CYDAREL.Admin.Pages.TablesForGamersPages
{
    public partial class View
    {
        [Inject]
        private HttpClient httpClient { get; set; }

        [CascadingParameter]
        private MudBlazor.MudDialogInstance MudDialog { get; set; }

        [Parameter]
        public string Id { get; set; }
        /// <summary>
        /// Starts as an empty object, so the view can render before the request finishes.
        /// </summary>
        TablesForGamersDto tables = new TablesForGamersDto();
        protected override async Task OnInitializedAsync()
        {
            
            // Runs once on initialization, after parameters are set, with Id appended to the URL
            // as it is.
            var response = await httpClient.GetAsync("https://localhost:7010/api/tablesforgamers/" + Id);
            if (response.IsSuccessStatusCode)
            {
                // On a non-success status the empty default object stays.
                tables = await response.Content.ReadFromJsonAsync<TablesForGamersDto>();
            }
        }
    }
}
