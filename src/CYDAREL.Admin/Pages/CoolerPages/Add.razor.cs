/*
 * Lets the user fill in a new cooler, upload up to five images and post the cooler as JSON.
 * LoadFile sends the chosen files as one multipart request to the image endpoint and stores the
 * returned URLs in cooler.ImageUrls. Images therefore have to upload before Save for them to be
 * included. File errors go to the errors list, while Save reports through the snackbar and returns
 * to the cooler list only on success.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http.Json;
using System.Text;
using CYDAREL.Admin.Models.CoolerDTOs;

namespace CYDAREL.Admin.Pages.CoolerPages
{
    [Route("/cooler/add")]
    public partial class Add : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigation { get; set; }

        private AddCoolerDTO cooler = new AddCoolerDTO();

        private int maxAllowedFiles = 5;
        /// <summary>
        /// 1024 * 1024 * 5 = 5,242,880 bytes per file. OpenReadStream throws for a larger file, and
        /// LoadFile catches that and lists it.
        /// </summary>
        long maxFileSize = 1024 * 1024 * 5;

        private List<string> errors = new List<string>();

        private void Cancel()
        {
            navigation.NavigateTo("/cooler", forceLoad: false);
        }

        private async Task Save()
        {
            var content = new StringContent(JsonConvert.SerializeObject(cooler), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                response = await httpClient.PostAsync("https://localhost:7010/api/Cooler", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }

            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Cooler added successfully!", Severity.Success);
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

        async Task LoadFile(InputFileChangeEventArgs e)
        {
            errors.Clear();
            // Checked before GetMultipleFiles, which throws when more files are selected than the
            // limit passed to it. For example, six files give a readable message instead of an
            // exception.
            if (e.FileCount > maxAllowedFiles)
            {
                errors.Add($"Error: Attempting to upload {e.FileCount} files, but only {maxAllowedFiles} are allowed!");
                return;
            }

            using var formData = new MultipartFormDataContent();
            foreach (var file in e.GetMultipleFiles(maxAllowedFiles))
            {
                var ms = new MemoryStream();
                try
                {
                    await using var stream = file.OpenReadStream(maxFileSize);
                    await stream.CopyToAsync(ms);
                }
                catch (IOException ex)
                {
                    errors.Add($"Failed to upload file: {file.Name} - {ex.Message}");
                    // One unreadable or oversized file stops the whole batch, so nothing is
                    // posted.
                    return;
                }
                // CopyToAsync leaves the position at the end. Rewinding lets StreamContent send
                // the bytes from the start.
                ms.Position = 0;
                // Every part uses the field name "file", so the endpoint receives all files under
                // one repeated key.
                formData.Add(new StreamContent(ms), "file", file.Name);
            }

            HttpResponseMessage response;
            try
            {
                response = await httpClient.PostAsync("https://localhost:7010/api/Images/MultiUpload", formData);
            }
            catch (Exception ex)
            {
                errors.Add($"Error: {ex.Message}");
                return;
            }
            if (response.IsSuccessStatusCode)
            {
                // Replaces the list with this batch's URLs, so a second upload drops the links
                // from the first.
                cooler.ImageUrls = await response.Content.ReadFromJsonAsync<List<string>>();
            }
            else
            {
                // A failed upload only writes to the console. Errors stays empty, so the page
                // shows no message.
                Console.WriteLine($"Error: {response.StatusCode} - {response.ReasonPhrase}");
            }
        }
    }
}
