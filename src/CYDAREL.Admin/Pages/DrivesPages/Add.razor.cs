/*
 * Backs the page for adding a drive, built around one AddDrivesDTO that Save sends. Picked files
 * collect as names and IBrowserFile handles. Upload posts them as one multipart request and writes
 * the returned URLs into the DTO's ImageUrls. Save posts the DTO as JSON and returns to the drives
 * list on success, so Upload has to run first for its URLs to be included.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using MudBlazor;
using CYDAREL.Admin.Models.DrivesDTOs;
using System.Net.Http.Json;
using Newtonsoft.Json;
using System.Text;

namespace CYDAREL.Admin.Pages.DrivesPages
{
    [Route("/drives/add")]
    public partial class Add
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private HttpClient httpClient { get; set; }
        [Inject]
        private NavigationManager navigation { get; set; }
        /// <summary>
        /// Shared by Upload, which sets ImageUrls, and Save, which serializes the whole object. It
        /// is never replaced, so URLs stored by an upload stay until Save.
        /// </summary>
        private AddDrivesDTO drives = new AddDrivesDTO();
        /// <summary>
        /// CSS class string for the drop zone: SetDragClass appends mud-border-primary while a drag
        /// is over it, and ClearDragClass restores the default.
        /// </summary>
        private string _dragClass = DefaultDragClass;
        /// <summary>
        /// Names of the files picked so far, kept alongside browserFiles so they can be listed;
        /// Clear empties both.
        /// </summary>
        private readonly List<string> _fileNames = new();
        /// <summary>
        /// Stays null until the first file is picked, because it is created lazily. Being a set, it
        /// keeps one entry when the same instance is added again.
        /// </summary>
        private HashSet<IBrowserFile> browserFiles;
        private MudFileUpload<IReadOnlyList<IBrowserFile>> fileUpload;
        /// <summary>
        /// The latest list returned by the upload endpoint; the same list instance is assigned to
        /// drives.ImageUrls.
        /// </summary>
        List<String> responseUrls = new List<String>();

        private void Cancel()
        {
            navigation.NavigateTo("/drives");
        }

        /// <summary>
        /// Sends the DTO once through Newtonsoft, which keeps C# property names such as Drive_type
        /// as JSON keys. Any exception from serializing or sending is shown in the snackbar and
        /// leaves the page and the DTO unchanged.
        /// </summary>
        private async Task Save()
        {
            try
            {
                var json = JsonConvert.SerializeObject(drives);
                Console.WriteLine("Request JSON: " + json);

                var response = await httpClient.PostAsync(
                    "https://localhost:7010/api/drives",
                    new StringContent(json, Encoding.UTF8, "application/json")
                );

                // Only a success status leaves for /drives; otherwise the page stays so the form
                // can be sent again.
                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Drives saved successfully!", Severity.Success);
                    navigation.NavigateTo("/drives", forceLoad: false, replace: false);
                }
                else
                {
                    Snackbar.Add($"Failed to save drives. Status code: {response.StatusCode}", Severity.Error);
                }
            }
            catch (Exception ex)
            {
                Snackbar.Add($"An error occurred: {ex.Message}", Severity.Error);
            }
        }


        /// <summary>
        /// Resets only the selection state, not drives.ImageUrls, so URLs from an earlier upload
        /// stay on the DTO.
        /// </summary>
        private async Task Clear()
        {
            _fileNames.Clear();
            browserFiles?.Clear();
            ClearDragClass();
            await Task.Delay(100);
        }

        /// <summary>
        /// Handles each selection from the file input. Files from successive selections add to the
        /// lists, so the limit of 10 applies to each selection rather than to the total: picking 6
        /// files twice records 12.
        /// </summary>
        private void OnInputFileChanged(InputFileChangeEventArgs e)
        {
            ClearDragClass();

            // GetMultipleFiles throws when more than 10 files are selected at once, so such a
            // selection is refused; AppendMultipleFiles keeps earlier selections in the list.
            if (e?.FileCount > 10)
            {
                Snackbar.Add($"Error: Attempting to upload {e.FileCount} files, but only 10 are allowed!", Severity.Error);
                return;
            }
            // With a null event, e?.FileCount is null and null > 10 is false, so control reaches
            // here and files stays null, adding nothing.
            var files = e?.GetMultipleFiles(10); 
            if (files != null)
            {
                foreach (var file in files)
                {
                    _fileNames.Add(file.Name);
                    // Creates the set on the first file only.
                    browserFiles ??= [];
                    browserFiles.Add(file);
                }
            }
        }

        /// <summary>
        /// Reads each picked file fully into memory, posts all of them in one request, and on
        /// success stores the returned URLs in drives.ImageUrls. If no file was ever picked,
        /// browserFiles is null and the foreach throws, which the catch shows in the snackbar.
        /// </summary>
        private async Task Upload()
        {
            // All files share one multipart body, each as a part named file that carries its own
            // file name.
            var content = new MultipartFormDataContent();

            try
            {
                foreach (var browserFile in browserFiles)
                {
                    // One 30 MB buffer per file, matching the read limit below, so a single read can
                    // hold a whole small file; larger files take several reads.
                    var buffer = new byte[1024 * 1024 * 30];
                    // Byte count of the latest read; a read returning 0 marks the end of the file.
                    var i = 0;

                    // OpenReadStream throws if the file exceeds 30 MB, which the catch below
                    // reports through the snackbar.
                    using (var myFile = browserFile.OpenReadStream(maxAllowedSize: 1024 * 1024 * 30))
                    {
                        // Every chunk is copied out of the buffer before the next read reuses it,
                        // and the whole file goes out as one "file" part.
                        var bytes = new MemoryStream();
                        // For example, a 50 KB file may arrive in one read of 51,200 bytes,
                        // followed by a read of 0 that ends the loop.
                        while ((i = await myFile.ReadAsync(buffer)) != 0)
                        {
                            bytes.Write(buffer, 0, i);
                        }
                        // Rewinds the copy, because StreamContent sends from the stream's current
                        // position and the writes left it at the end.
                        bytes.Position = 0;
                        content.Add(new StreamContent(bytes), "file", browserFile.Name);
                    }
                }

                var response = await httpClient.PostAsync(
                    "https://localhost:7010/api/Images/MultiUpload",
                    content);
                if (response.IsSuccessStatusCode)
                {
                     // The body is read as a JSON array of strings; a JSON null body leaves
                     // responseUrls null, which the message below shows as nothing.
                     responseUrls = await response.Content.ReadFromJsonAsync<List<string>>();
                    Snackbar.Add($"Upload successful: {string.Join(", ", responseUrls ?? new List<string>())}", Severity.Success);
                    // Replaces, rather than appends to, any URLs from an earlier upload.
                    drives.ImageUrls = responseUrls; 
                    // Empties the selection after success, so another Upload needs newly picked
                    // files.
                    await Clear(); 
                }
                else
                {
                    Snackbar.Add($"Upload failed. Status code: {response.StatusCode}", Severity.Error);
                    // A failed status also drops the selection, while an exception skips Clear and
                    // keeps it.
                    await Clear();
                }

            }
            catch (Exception ex)
            {
                Snackbar.Add($"Error during file upload: {ex.Message}", Severity.Error);
            }
        }

        /// <summary>
        /// Both drag handlers build on this value.
        /// </summary>
        private const string DefaultDragClass = "relative rounded-lg border-2 border-dashed pa-4 mt-4 mud-width-full mud-height-full z-10";

        private void SetDragClass()
        {
            _dragClass = $"{DefaultDragClass} mud-border-primary";
        }

        private void ClearDragClass()
        {
            _dragClass = DefaultDragClass;
        }
    }
}
