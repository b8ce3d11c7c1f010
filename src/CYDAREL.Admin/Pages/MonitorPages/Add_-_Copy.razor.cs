/*
 * Backs a form for adding a monitor. Save turns the shared AddMonitorDto into JSON, posts it to
 * the monitors API and reports the result in snackbars. LoadFile uploads the chosen images one
 * request at a time and appends each response body to the same DTO's ImageUrls, so images must be
 * loaded before Save for their URLs to be sent. Per-file failures collect in errors, which each
 * new selection resets.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using CYDAREL.Admin.Models.MonitorDTOs;

namespace CYDAREL.Admin.Pages.MonitorPages
{
    [Route("/monitors/addd")]
    public partial class Add___Copy
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private HttpClient httpClient {  get; set; }
        [Inject]
        private NavigationManager navigation { get; set; }

        /// <summary>
        /// Shared state: LoadFile adds to its ImageUrls and Save serializes the whole object,
        /// keeping everything gathered for as long as this page instance lives.
        /// </summary>
        AddMonitorDto monitor = new AddMonitorDto();

        /// <summary>
        /// A selection above this count is rejected outright with a single error and nothing is
        /// uploaded; picking 6 files reports "Attempting to upload 6 files".
        /// </summary>
        private int maxAllowedFiles = 5;
        /// <summary>
        /// Per-file read cap for OpenReadStream: 5 * 1024 * 1024 = 5,242,880 bytes; a larger file
        /// makes the read throw rather than truncate, and is listed as failed.
        /// </summary>
        private long maxFileSize = 1024 * 1024 * 5;
        /// <summary>
        /// Holds messages for the latest selection only, since LoadFile clears it first.
        /// </summary>
        private List<string> errors = new();

        private void Cancel()
        {
            navigation.NavigateTo("/monitors", false);
        }

        /// <summary>
        /// async void, so the caller awaits nothing: exceptions from PostAsync are caught here, and
        /// the page is not re-rendered by the framework after completion.
        /// </summary>
        private async void Save()
        {             
            // The body is built from monitor at call time, so images uploaded after this point are
            // not included.
            var content = new StringContent(JsonConvert.SerializeObject(monitor), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                response = await httpClient.PostAsync("https://localhost:7010/api/monitors", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }
            Console.WriteLine(response);
            // resposta positiva
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Monitor added successfully!", Severity.Success);
                // Only success returns to the list, so entered data stays after a failed save.
                Cancel();
            }
            // resposta negativa dados errados
            else if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                // Only a 400 is treated as invalid input; any other failure status, such as 500,
                // falls through to the generic server message.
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

            // Checked before GetMultipleFiles, which would throw rather than return a partial list
            // when the count exceeds its limit.
            if (e.FileCount > maxAllowedFiles)
            {
                errors.Add($"Error: Attempting to upload {e.FileCount} files, but only {maxAllowedFiles} are allowed!");
                return;
            }

            foreach (var file in e.GetMultipleFiles(maxAllowedFiles))
            {
                // A fresh multipart body per file makes each upload its own request; using
                // disposes it, with its stream, at the end of each iteration, including on
                // continue.
                using var formData = new MultipartFormDataContent();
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
                    // Skipping to the next file keeps one failure from stopping the rest of the
                    // batch.
                    continue;
                }
                Console.WriteLine(response);
                if (response.IsSuccessStatusCode)
                {
                    Console.WriteLine("File uploaded successfully.");
                    // The raw body is stored unparsed as the URL; with three files where two
                    // succeed, ImageUrls gains two entries and errors one.
                    monitor.ImageUrls.Add(await response.Content.ReadAsStringAsync());
                }
                else
                {
                    errors.Add($"Failed to upload file: {file.Name} - {response.StatusCode}");
                }
            }
        }
        
    }
}
