/*
 * Backs the page at /rams/add, where the user fills in an AddRAMDto, optionally picks up to five
 * image files, and saves. LoadFile copies each picked file into a local temporary file, sends them
 * together in one multipart POST, and stores the returned URL list in ram.ImageUrls. Images
 * therefore have to be uploaded before Save for their URLs to go out with the record. Save
 * serializes the whole ram object as JSON, posts it, reports the outcome through snackbars, and
 * returns to the list only on success. The errors list is shared state that LoadFile resets and
 * fills for the view to show.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.IO;
using CYDAREL.Admin.Models.RAMDTOs;

namespace CYDAREL.Admin.Pages.RAMPages
{
    [Route("/rams/add")]
    public partial class Add
    {

        [Inject]
        private ISnackbar Snackbar { get; set; }


        [Inject]
        private HttpClient httpClient { get; set; }
        
        private void Cancel()
        {
            // With forceLoad false the navigation stays inside the running app instead of
            // reloading the page; Save reuses this method to leave after a successful post.
            navigation.NavigateTo("/rams", false);
        }
        [Inject]
        private NavigationManager navigation { get; set; }

        /// <summary>
        /// Bound to the form and also changed by LoadFile, which sets ImageUrls; Save sends
        /// whatever state it holds at click time.
        /// </summary>
        private AddRAMDto ram = new();
        /// <summary>
        /// Being async void, the click handler cannot be awaited, so a failed PostAsync is caught
        /// here and reported as a server problem.
        /// </summary>
        private async void Save()
        {
            var data = new StringContent(JsonConvert.SerializeObject(ram), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                response = await httpClient.PostAsync("https://localhost:7010/api/ram", data);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("RAM added successfully!", Severity.Success);
                // Only success leaves the page, so entered values stay after a rejected request.
                Cancel();
            }
            else if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                // A 400 is treated as a validation failure, while every other non-success status
                // falls through to the generic server error below.
                Snackbar.Add("Informations isn't valid", Severity.Warning);
            }
            else
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
            }

        }
        /// <summary>
        /// Used both for the count check and as the limit passed to GetMultipleFiles.
        /// </summary>
        private int maxAllowedFiles = 5;
        /// <summary>
        /// 5 MiB, that is 1024 * 1024 * 5 = 5,242,880 bytes per file; a larger file makes
        /// OpenReadStream throw, and LoadFile lists it.
        /// </summary>
        private long maxFileSize = 1024 * 1024 * 5;
        private List<string> errors = new();
        private async Task LoadFile(InputFileChangeEventArgs e)
        {
            // Cleared on every new selection so messages from an earlier pick don't linger.
            errors.Clear();
            // For example, choosing 6 files gives 6 > 5, so only the message is added and nothing
            // is uploaded.
            if (e.FileCount > maxAllowedFiles)
            {
                errors.Add($"Error: Attempting to upload {e.FileCount} files, but only {maxAllowedFiles} are allowed!");
            }
            else
            {
                using var formData = new MultipartFormDataContent();
                var selectedFiles = new List<string>();

                // Every file is added under the same form field name "file".
                foreach (var file in e.GetMultipleFiles(maxAllowedFiles))
                {
                    // GetFileName strips any directory part, so the copy is created under the bare
                    // name in the process's current working directory.
                    string newFileName = Path.GetFileName(file.Name); // Faylning nomi
                    // The stream is disposed with formData after the upload, which also deletes
                    // the local copy.
                    var fs = new FileStream(newFileName, FileMode.Create, FileAccess.ReadWrite, FileShare.None, 4096, FileOptions.DeleteOnClose);
                    try
                    {
                        await using var stream = file.OpenReadStream(maxFileSize);
                        await stream.CopyToAsync(fs);
                    }
                    catch (IOException ex)
                    {
                        fs.Dispose();
                        errors.Add($"Failed to upload file: {file.Name} - {ex.Message}");
                        return;
                    }
                    // Rewinding is needed because the copy left the position at the end, and
                    // StreamContent would otherwise send an empty body.
                    fs.Position = 0;

                    // Faylni MultipartFormDataContent'ga qo'shish
                    formData.Add(new StreamContent(fs), "file", newFileName);
                }

                // POST so'rov yuborish
                // HttpClient global o'zgaruvchisi orqali
                HttpResponseMessage response;
                try
                {
                    response = await httpClient.PostAsync("https://localhost:7010/api/Images/MultiUpload", formData);
                }
                catch (Exception ex)
                {
                    // A failed request returns before ImageUrls is touched, so URLs from an
                    // earlier upload stay in place.
                    errors.Add($"Error: {ex.Message}");
                    return;
                }

                if (response.IsSuccessStatusCode)
                {
                    Console.WriteLine("Fayl muvaffaqiyatli jo'natildi.");
                    // The returned list replaces ImageUrls rather than adding to it, so a new
                    // selection overwrites earlier URLs.
                    ram.ImageUrls = await response.Content.ReadFromJsonAsync<List<string>>();
                }
                else
                {
                    // A rejected upload is only written to the console and adds nothing to errors,
                    // so the page shows no message.
                    Console.WriteLine($"Xato: {response.StatusCode} - {response.ReasonPhrase}");
                }
            }
        }
    }
}
