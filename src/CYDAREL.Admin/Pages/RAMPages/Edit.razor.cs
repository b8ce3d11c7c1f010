/*
 * Loads one RAM record from the API by the route Id, copies it into an editable update model that
 * the page binds to, and on save sends the whole model back as a JSON PUT. The outcome is reported
 * by snackbar, and the page returns to the list on success or when the record is not found. The
 * field starts as an empty instance, so the page can render before the fetch ends, and it stays
 * empty if the fetch fails.
 */
using MudBlazor;

using System.Net;
using System.Text;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;

using Microsoft.AspNetCore.Components;

using Newtonsoft.Json;

using CYDAREL.Admin.Models.RAMDTOs;

namespace CYDAREL.Admin.Pages.RAMPages
{
    public partial class Edit : ComponentBase
    {
        /// <summary>
        /// If the initial GET fails, this stays blank and a later Save would send its default
        /// values.
        /// </summary>
        private UpdateRAMDto ram = new UpdateRAMDto();

        [Parameter] public string Id { get; set; }

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigation { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // A non-success status leaves the model empty and shows no message.
            var response = await httpClient.GetAsync("https://localhost:7010/api/ram/" + Id);

            if (response.IsSuccessStatusCode)
            {
                var data = await response.Content.ReadFromJsonAsync<RAMDto>();

                // Fields are copied one by one, so a property added to both DTOs must also be
                // added here, or it is sent as its default on save.
                ram = new UpdateRAMDto
                {
                    Id = data.Id,
                    Name = data.Name,
                    Price = data.Price,
                    Description = data.Description,
                    BrandName = data.BrandName,
                    Capacity = data.Capacity,
                    Memory_frequency = data.Memory_frequency,
                    Technologies = data.Technologies,
                    Timings = data.Timings,
                };
            }
        }

        private void Cancel()
        {
            // The false argument keeps in-app navigation instead of forcing a full page reload.
            navigation.NavigateTo("/rams", false);
        }

        /// <summary>
        /// async void, so the click handler cannot observe completion; a failed PutAsync is caught
        /// here and reported as a server problem.
        /// </summary>
        private async void Save()
        {
            // The Id goes in the serialized body, not in the URL as it does for the GET.
            var json = JsonConvert.SerializeObject(ram);
            var content = new StringContent(json, Encoding.UTF8, "application/json");
            HttpResponseMessage respond;
            try
            {
                respond = await httpClient.PutAsync("https://localhost:7010/api/ram", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }

            if (respond.IsSuccessStatusCode)
            {
                Snackbar.Add("RAM updated successfully!", Severity.Success);
                Cancel();
            }
            else if (respond.StatusCode == HttpStatusCode.NotFound)
            {
                Snackbar.Add("RAM not found. Please try again!", Severity.Warning);
                // The RAM is gone, so the page returns to the list; on other failures the edits
                // stay for another try.
                Cancel();
            }
            else if (respond.StatusCode == HttpStatusCode.BadRequest)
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
