/*
 * Blazor page that loads one gaming table from the API by its route Id, copies it into the
 * `tables` field for editing, and on Save sends that whole object back with a PUT. The snackbar
 * reports each outcome, and the page returns to the list on success or not-found. Save relies on
 * the load having filled `tables` first.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using CYDAREL.Admin.Models.TablesForgamersDTOs;

namespace CYDAREL.Admin.Pages.TablesForGamersPages
{
    [Route("/tablesforgamers/edit/{Id}")]
    public partial class Edit : ComponentBase
     {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigation { get; set; }
        [Parameter]
        public string Id { get; set; }
        /// <summary>
        /// Created up front so it is never null. If the load fails, it keeps its default values.
        /// </summary>
        private UpdateTablesForGamersDto tables = new();

        protected override async Task OnInitializedAsync()
        {

            // Any non-success status leaves `tables` at its defaults and shows no message.
            var response = await httpClient.GetAsync($"https://localhost:7010/api/tablesforgamers/{Id}");
            if (response.IsSuccessStatusCode)
            {
                // Fields are copied one by one, so a property added to both DTOs must also be
                // added here, or it is sent back as its default value on save.
                var currentTableForGamers = await response.Content.ReadFromJsonAsync<TablesForGamersDto>();
                tables = new UpdateTablesForGamersDto()
                {
                    Id = currentTableForGamers.Id,
                    Name = currentTableForGamers.Name,
                    Price = currentTableForGamers.Price,
                    Description = currentTableForGamers.Description,
                    BrandName = currentTableForGamers.BrandName,
                    Dimensions = currentTableForGamers.Dimensions,
                    I_or_O_panel = currentTableForGamers.I_or_O_panel,
                    Max_load_up = currentTableForGamers.Max_load_up,
                    Table_adjustment = currentTableForGamers.Table_adjustment,
                    Weight = currentTableForGamers.Weight,
                    ImageUrls = currentTableForGamers.ImageUrls 
                };
            }

        }

        private void Cancel()
        {
            // forceLoad false navigates inside the running app instead of reloading the page.
            navigation.NavigateTo("/tablesforgamers", forceLoad: false);
        }

        /// <summary>
        /// async void: Blazor cannot await this, so an exception from PutAsync is caught here.
        /// </summary>
        private async void Save()
        {
            // The PUT URL carries no Id, so the Id inside this serialized body is the only one
            // sent.
            var jsonContent = new StringContent(JsonConvert.SerializeObject(tables), Encoding.UTF8, "application/json");


            HttpResponseMessage response;
            try
            {
                // Only transport exceptions reach the catch; error status codes come back as a
                // response and are handled below.
                response = await httpClient.PutAsync($"https://localhost:7010/api/tablesforgamers", jsonContent);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }


            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Table updated successfully!", Severity.Success);
                // Success and not-found return to the list; on other failures the edits stay
                // for another try.
                Cancel();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                Snackbar.Add("Table not found. Please try again!", Severity.Warning);
                Cancel();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // Nothing navigates here, so the edits stay on the form for correction.
                Snackbar.Add("Informations isn't valid", Severity.Warning);
            }
            else
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
            }
        }
    }
}
