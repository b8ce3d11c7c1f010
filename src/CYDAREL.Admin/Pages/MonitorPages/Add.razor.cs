/*
 * Lets a user fill in a new monitor, attach images and save it through a web API. LoadFile posts
 * each chosen file on its own to an upload endpoint and appends the returned text to the shared
 * monitor's ImageUrls. Save then posts that same monitor object as JSON, so images uploaded before
 * saving are included. Upload failures collect in the errors list, while save results are shown as
 * snackbar messages.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.JSInterop;
using MudBlazor;
using Newtonsoft.Json;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.MonitorDTOs;

namespace CYDAREL.Admin.Pages.MonitorPages
{
    public partial class Add : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private NavigationManager navigation { get; set; }

        /// <summary>
        /// Shared between LoadFile, which fills ImageUrls, and Save, which serializes the whole
        /// object.
        /// </summary>
        AddMonitorDto monitor = new AddMonitorDto();

        /// <summary>
        /// A selection above this count is rejected whole, not trimmed; the same value caps
        /// GetMultipleFiles.
        /// </summary>
        int maxAllowedFiles = 10;

        long maxFileSize = 5242880;

        /// <summary>
        /// Set after any successful upload and never reset here, so it stays true even if later
        /// files fail.
        /// </summary>
        private bool isUploadComplete = false;

        /// <summary>
        /// Cleared at the start of every LoadFile call, so it holds only the latest selection's
        /// failures.
        /// </summary>
        List<string> errors = new List<string>();

        private void Cancel()
        {
            // Passing false for forceLoad navigates within the client app instead of reloading the
            // page.
            navigation.NavigateTo("/monitors", false);
        }

        private async void Save()
        {
            var content = new StringContent(JsonConvert.SerializeObject(this.monitor), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                // A thrown exception means no response arrived, so it returns before reading any
                // status.
                response = await httpClient.PostAsync("https://localhost:7010/api/monitors", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }
            Console.WriteLine(response);
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Monitor added successfully!", Severity.Success);
                // Only success navigates back to the list; after a failure the form stays.
                this.Cancel();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // A 400 response is read as invalid input, and any other failing status as a
                // server problem.
                Snackbar.Add("Informations isn't valid", Severity.Warning);
            }
            else
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
            }
        }

        private async Task LoadFile(InputFileChangeEventArgs e)
        {
            errors.Clear();
            // For example, 12 files against a limit of 10 adds one error and uploads nothing.
            if (e.FileCount > maxAllowedFiles)
            {
                errors.Add($"Error: Attempting to upload {e.FileCount} files, but only {maxAllowedFiles} are allowed!");

                return;
            }

            // GetMultipleFiles throws when the count exceeds its maximum, which the check above
            // prevents.
            var files = e.GetMultipleFiles(maxAllowedFiles);

            foreach (var file in files)
            {
                // Each file gets its own multipart body and request, so one failure does not stop
                // the rest.
                using (var formData = new MultipartFormDataContent())
                {
                    // OpenReadStream throws once a file passes maxFileSize, 5242880 bytes (5 ×
                    // 1024 × 1024 = 5 MB), so an oversize file is listed and skipped.
                    try
                    {
                        formData.Add(new StreamContent(file.OpenReadStream(maxFileSize)), "file", file.Name);
                    }
                    catch (IOException ex)
                    {
                        errors.Add($"Failed to upload file: {file.Name} - {ex.Message}");
                        continue;
                    }

                    HttpResponseMessage response;
                    try
                    {
                        response = await httpClient.PostAsync("https://localhost:7010/api/UploadImages", formData);
                    }
                    catch (Exception ex)
                    {
                        errors.Add($"Failed to upload file: {file.Name} - {ex.Message}");
                        continue;
                    }
                    Console.WriteLine(response);
                    if (response.IsSuccessStatusCode)
                    {
                        Console.WriteLine("File uploaded successfully.");
                        // The response body is stored as-is, in the order the uploads succeed.
                        this.monitor.ImageUrls.Add(await response.Content.ReadAsStringAsync());
                        this.isUploadComplete = true;
                    }
                    else
                    {
                        // A failing status is recorded, and the loop moves on to the next file.
                        errors.Add($"Failed to upload file: {file.Name} - {response.StatusCode}");
                    }
                }
            }
        }
    }
}
