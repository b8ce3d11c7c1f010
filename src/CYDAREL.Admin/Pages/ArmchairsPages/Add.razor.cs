/*
 * Serializes the form's armchair to JSON, posts it to the armchairs API and reports the outcome
 * through the snackbar. A successful post returns to the armchair list through Cancel. A 400 or
 * any other failure leaves the entered values on the page.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using Newtonsoft.Json;
using System.Net;
using System.Text;
using CYDAREL.Admin.Models.ArmchairsDTOs;

namespace CYDAREL.Admin.Pages.ArmchairsPages
{
    public partial class Add
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private NavigationManager navigation { get; set; }

        private ArmchairsDTO armchair = new ArmchairsDTO();

        private void Cancel()
        {
            navigation.NavigateTo("/armchairs");
        }

        private async void Save()
        {
            var content = new StringContent(JsonConvert.SerializeObject(armchair), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                // If this call throws, for example because the server cannot be reached, Save
                // stops in the catch below. The status checks only run after a response has come
                // back.
                response = await httpClient.PostAsync("https://localhost:7010/api/Armchairs", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }

            // Any 2xx status counts as success. Only 400 gets its own warning, and every other
            // failure shares the server error message.
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Armchair added successfully!", Severity.Success);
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
