/*
 * Builds the "/headphones/add" page in code with MudBlazor. Each text field is bound to one
 * property of a single AddHeadphonesDTO, beside a file drop area and a toolbar. Chosen files build
 * up in _fileNames and browserFiles until Clear runs. Upload sends the files as multipart form
 * data and stores the returned URL list on the DTO's ImageUrls. Save then posts the whole DTO as
 * JSON, so an upload must finish before Save for the images to be included.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Text;
using CYDAREL.Admin.Models.HeadphonesDTOs;

namespace CYDAREL.Admin.Pages.HeadphonesPage
{
    [Route("/headphones/add")]
    public class Add : ComponentBase
    {
        /// <summary>
        /// Services come from dependency injection; the snackbar reports every outcome, and the
        /// HTTP client is used by both Save and Upload.
        /// </summary>
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigation { get; set; }

        /// <summary>
        /// The one DTO that every field writes into and Save serializes; it lives as long as the
        /// component instance, so typed values survive re-renders until the page is left.
        /// </summary>
        private AddHeadphonesDTO headphones = new AddHeadphonesDTO();
        /// <summary>
        /// Read by BuildDropArea on each render; the drag handlers swap it between the default
        /// class and the highlighted one.
        /// </summary>
        private string _dragClass = DefaultDragClass;
        /// <summary>
        /// Names shown as chips; an empty list disables the Upload and Clear buttons. Each
        /// selection appends to it, and only Clear empties it.
        /// </summary>
        private readonly List<string> _fileNames = new();
        private List<string> responseUrls = new List<string>();
        /// <summary>
        /// Set by the reference capture in BuildFileUpload once the upload component has rendered;
        /// the "Open file picker" button calls through it.
        /// </summary>
        private MudFileUpload<IReadOnlyList<IBrowserFile>> fileUpload;
        private const string DefaultDragClass = "relative rounded-lg border-2 border-dashed pa-4 mt-4 mud-width-full mud-height-full z-10";
        /// <summary>
        /// 30 * 1024 * 1024 = 31,457,280 bytes, the per-file read limit used by Upload.
        /// </summary>
        private const long MaxFileSize = 30 * 1024 * 1024;

        /// <summary>
        /// Lays out a 12-unit grid as 2 / 8 / 2, leaving the outer items empty so the card sits
        /// centred in the middle 8 units.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(2);
                grid.AddAttribute(3, "xs", 2);
                grid.CloseComponent();
                grid.OpenComponent<MudItem>(4);
                grid.AddAttribute(5, "xs", 8);
                grid.AddAttribute(6, "ChildContent", (RenderFragment)BuildCard);
                grid.CloseComponent();
                grid.OpenComponent<MudItem>(7);
                grid.AddAttribute(8, "xs", 2);
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds the card: a heading, a two-column field grid, a full-width Description field, and
        /// the Cancel/Save actions.
        /// </summary>
        private void BuildCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Class", "mt-4");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(3);
                card.AddAttribute(4, "Class", "d-flex justify-center");
                card.AddAttribute(5, "ChildContent", (RenderFragment)(header => header.AddMarkupContent(6, "<h3>Add new Headphones</h3>")));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(7);
                card.AddAttribute(8, "ChildContent", (RenderFragment)(cardContent =>
                {
                    cardContent.OpenComponent<MudGrid>(9);
                    cardContent.AddAttribute(10, "ChildContent", (RenderFragment)(fields =>
                    {
                        fields.OpenComponent<MudItem>(11);
                        fields.AddAttribute(12, "xs", 6);
                        fields.AddAttribute(13, "ChildContent", (RenderFragment)BuildLeftColumn);
                        fields.CloseComponent();
                        fields.OpenComponent<MudItem>(14);
                        fields.AddAttribute(15, "xs", 6);
                        fields.AddAttribute(16, "ChildContent", (RenderFragment)BuildRightColumn);
                        fields.CloseComponent();
                    }));
                    cardContent.CloseComponent();
                    // Placed after the grid is closed so it spans the card's full width; passing 5
                    // makes AddTextField set Lines to 5.
                    AddTextField(cardContent, 17, "Description", headphones.Description, value => headphones.Description = value, 5);
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardActions>(18);
                card.AddAttribute(19, "Class", "d-flex justify-center");
                card.AddAttribute(20, "ChildContent", (RenderFragment)BuildActions);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildLeftColumn(RenderTreeBuilder builder)
        {
            // Each call opens its own region, so the sequence argument here only orders the fields
            // within the column.
            AddTextField(builder, 0, "Name", headphones.Name, value => headphones.Name = value);
            AddTextField(builder, 1, "Brand name", headphones.BrandName, value => headphones.BrandName = value);
            AddTextField(builder, 2, "Price", headphones.Price, value => headphones.Price = value);
            AddTextField(builder, 3, "Headphone_type", headphones.Headphone_type, value => headphones.Headphone_type = value);
            AddTextField(builder, 4, "Operating_mode", headphones.Operating_mode, value => headphones.Operating_mode = value);
            AddTextField(builder, 5, "Sound_type", headphones.Sound_type, value => headphones.Sound_type = value);
            AddTextField(builder, 6, "Headphone_frequency_range", headphones.Headphone_frequency_range, value => headphones.Headphone_frequency_range = value);
            AddTextField(builder, 7, "Headphone_impedance", headphones.Headphone_impedance, value => headphones.Headphone_impedance = value);
        }

        private void BuildRightColumn(RenderTreeBuilder builder)
        {
            AddTextField(builder, 0, "Headphone_sensitivity", headphones.Headphone_sensitivity, value => headphones.Headphone_sensitivity = value);
            AddTextField(builder, 1, "Microphone_frequency_range", headphones.Microphone_frequency_range, value => headphones.Microphone_frequency_range = value);
            AddTextField(builder, 2, "Connection_or_connectors", headphones.Connection_or_connectors, value => headphones.Connection_or_connectors = value);
            AddTextField(builder, 3, "Sound_card", headphones.Sound_card, value => headphones.Sound_card = value);
            AddTextField(builder, 4, "Wire_length", headphones.Wire_length, value => headphones.Wire_length = value);
            AddTextField(builder, 5, "Backlight", headphones.Backlight, value => headphones.Backlight = value);
            AddTextField(builder, 6, "Weight", headphones.Weight, value => headphones.Weight = value);

            // Below the right column's fields, the stack holds the upload component and its
            // toolbar.
            builder.OpenComponent<MudStack>(7);
            builder.AddAttribute(8, "Style", "width: 100%");
            builder.AddAttribute(9, "ChildContent", (RenderFragment)BuildFileUpload);
            builder.CloseComponent();
        }

        /// <summary>
        /// T is inferred from the DTO property passed as value, so MudTextField&lt;T&gt; converts
        /// input to that property's type. OpenRegion gives each call its own sequence-number space,
        /// which lets the helper reuse 0–7 on every call.
        /// </summary>
        private void AddTextField<T>(RenderTreeBuilder builder, int sequence, string label, T value, Action<T> setValue, int lines = 0)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTextField<T>>(0);
            // With the default of 0 the Lines attribute is left out, giving a single-line field.
            if (lines > 0)
            {
                builder.AddAttribute(1, "Lines", lines);
            }
            builder.AddAttribute(2, "Label", label);
            builder.AddAttribute(3, "Variant", Variant.Outlined);
            builder.AddAttribute(4, "Margin", Margin.Dense);
            builder.AddAttribute(5, "Class", "mt-4");
            builder.AddAttribute(6, "Value", value);
            // Creating the callback with this as receiver makes the component re-render after the
            // setter writes the new value into the DTO.
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the multi-file upload component, then the toolbar as its sibling.
        /// AppendMultipleFiles makes later selections add to earlier ones instead of replacing
        /// them.
        /// </summary>
        private void BuildFileUpload(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudFileUpload<IReadOnlyList<IBrowserFile>>>(0);
            builder.AddAttribute(1, "AppendMultipleFiles", true);
            builder.AddAttribute(2, "OnFilesChanged", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnInputFileChanged));
            builder.AddAttribute(3, "Hidden", false);
            builder.AddAttribute(3, "MaximumFileCount", int.MaxValue);
            // The transparent input is stretched over the drop area at z-20, so files dropped on
            // the area land on the input.
            builder.AddAttribute(4, "InputClass", "absolute mud-width-full mud-height-full overflow-hidden z-20");
            builder.AddAttribute(5, "InputStyle", "opacity:0");
            // The parameterless method is wrapped in an Action, so the drag event arguments are
            // ignored.
            builder.AddAttribute(6, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, new Action(SetDragClass)));
            builder.AddAttribute(7, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, new Action(ClearDragClass)));
            builder.AddAttribute(8, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, new Action(ClearDragClass)));
            // Every click inside the activator content opens the browser picker, so only the drop
            // area is in it; the toolbar follows the upload and opens the picker through its
            // reference.
            builder.AddAttribute(9, "ActivatorContent", (RenderFragment)BuildDropArea);
            builder.AddComponentReferenceCapture(10, upload => fileUpload = (MudFileUpload<IReadOnlyList<IBrowserFile>>)upload);
            builder.CloseComponent();
            BuildUploadButtons(builder);
        }

        /// <summary>
        /// Draws the drop area with the current _dragClass and one chip per entry in _fileNames; a
        /// name chosen twice shows twice.
        /// </summary>
        private void BuildDropArea(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudPaper>(0);
            builder.AddAttribute(1, "Height", "110px");
            builder.AddAttribute(2, "Outlined", true);
            builder.AddAttribute(3, "Class", _dragClass);
            builder.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
            {
                paper.OpenComponent<MudText>(5);
                paper.AddAttribute(6, "style", "font-size: 14px;");
                paper.AddAttribute(7, "ChildContent", (RenderFragment)(text => text.AddContent(8, "We support drag and drop!")));
                paper.CloseComponent();

                foreach (var fileName in _fileNames)
                {
                    paper.OpenComponent<MudChip<string>>(9);
                    paper.AddAttribute(10, "Color", Color.Dark);
                    paper.AddAttribute(11, "style", "font-size: 12px;");
                    paper.AddAttribute(12, "Text", fileName);
                    paper.CloseComponent();
                }
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The toolbar is relative at z-30, above the z-20 input, so its clicks reach the buttons
        /// instead of the hidden input.
        /// </summary>
        private void BuildUploadButtons(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudToolBar>(13);
            builder.AddAttribute(14, "Gutters", false);
            builder.AddAttribute(15, "Class", "relative d-flex justify-end gap-4 z-30");
            builder.AddAttribute(16, "ChildContent", (RenderFragment)(toolBar =>
            {
                toolBar.OpenComponent<MudButton>(17);
                toolBar.AddAttribute(18, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => fileUpload.OpenFilePickerAsync()));
                toolBar.AddAttribute(19, "Color", Color.Primary);
                toolBar.AddAttribute(21, "Variant", Variant.Filled);
                toolBar.AddAttribute(22, "ChildContent", (RenderFragment)(text => text.AddContent(23, "Open file picker")));
                toolBar.CloseComponent();

                toolBar.OpenComponent<MudButton>(24);
                toolBar.AddAttribute(25, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Upload));
                toolBar.AddAttribute(26, "Color", Color.Primary);
                // Upload and Clear stay disabled until at least one file name is listed.
                toolBar.AddAttribute(27, "Disabled", !_fileNames.Any());
                toolBar.AddAttribute(28, "Variant", Variant.Filled);
                toolBar.AddAttribute(29, "ChildContent", (RenderFragment)(text => text.AddContent(30, "Upload")));
                toolBar.CloseComponent();

                toolBar.OpenComponent<MudButton>(31);
                toolBar.AddAttribute(32, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
                toolBar.AddAttribute(33, "Color", Color.Error);
                toolBar.AddAttribute(34, "Disabled", !_fileNames.Any());
                toolBar.AddAttribute(35, "Variant", Variant.Filled);
                toolBar.AddAttribute(36, "ChildContent", (RenderFragment)(text => text.AddContent(37, "Clear")));
                toolBar.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(2, "Variant", Variant.Filled);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(text => text.AddContent(4, "Cancel")));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(5);
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddAttribute(7, "Class", "ms-2");
            builder.AddAttribute(8, "Variant", Variant.Filled);
            builder.AddAttribute(9, "Color", Color.Primary);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(text => text.AddContent(11, "Save")));
            builder.CloseComponent();
        }

        /// <summary>
        /// Leaves without saving; the DTO and any chosen files are dropped with the page.
        /// </summary>
        private void Cancel()
        {
            navigation.NavigateTo("/headphones");
        }

        /// <summary>
        /// Serializes the DTO with Newtonsoft.Json, writes it to the console, and posts it. On
        /// success it shows a message and leaves; on an error status it stays on the page with the
        /// form intact. Exceptions from serializing or sending are shown in the snackbar.
        /// </summary>
        private async Task Save()
        {
            try
            {
                var jsonString = JsonConvert.SerializeObject(headphones);
                Console.WriteLine("Request JSON: " + jsonString);

                var response = await httpClient.PostAsync("https://localhost:7010/api/Headphones", new StringContent(jsonString, Encoding.UTF8, "application/json"));

                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Headphones saved successfully!", Severity.Success);
                    navigation.NavigateTo("/headphones");

                }
                else
                {
                    Snackbar.Add($"Failed to save headphones. Status code: {response.StatusCode}", Severity.Error);
                }

            }
            catch (Exception ex)
            {
                Snackbar.Add("An error occurred: " + ex.Message, Severity.Error);
            }
        }
        /// <summary>
        /// Empties both file collections and resets the highlight; responseUrls and the DTO's
        /// ImageUrls are left untouched, so URLs from a finished upload are kept.
        /// </summary>
        private async Task Clear()
        {
            _fileNames.Clear();
            browserFiles?.Clear();
            ClearDragClass();
            await Task.Delay(100);
        }

        /// <summary>
        /// Appends each chosen file's name to _fileNames and the file to browserFiles. The HashSet
        /// drops repeats of the same file object, while the name list keeps every entry. Example:
        /// choosing a.jpg and b.jpg, then c.jpg, gives three chips.
        /// </summary>
        private void OnInputFileChanged(InputFileChangeEventArgs e)
        {
            ClearDragClass();

            // GetMultipleFiles throws when more than 10 files are chosen at once, so such a
            // selection is refused.
            if (e?.FileCount > 10)
            {
                Snackbar.Add($"Error: Attempting to upload {e.FileCount} files, but only 10 are allowed!", Severity.Error);
                return;
            }
            // The null-conditional check covers a null event argument before any file is read.
            if (e?.GetMultipleFiles() != null)
            {
                var files = e.GetMultipleFiles();

                foreach (var file in files)
                {
                    _fileNames.Add(file.Name);

                    // Initialize the HashSet if it's null
                    if (browserFiles == null)
                    {
                        browserFiles = new HashSet<IBrowserFile>();
                    }

                    browserFiles.Add(file); // Add the file to the HashSet
                }
            }
        }


        /// <summary>
        /// Created on the first selection; Clear empties it but does not set it back to null.
        /// </summary>
        HashSet<IBrowserFile> browserFiles;

        /// <summary>
        /// Copies every file into a multipart body and posts it. A success status reads back a JSON
        /// list of URLs, stores it on the DTO and clears the selection; an error status also
        /// clears. An exception leaves the files selected so the upload can be tried again.
        /// </summary>
        private async Task Upload()
        {
            var content = new MultipartFormDataContent();

            try
            {
                foreach (var browserFile in browserFiles)
                {
                    // A file over MaxFileSize makes OpenReadStream throw, which the catch below
                    // reports.
                    using var myFile = browserFile.OpenReadStream(maxAllowedSize: MaxFileSize);
                    // Each browser stream is disposed at the end of its iteration, but the body is
                    // sent after the loop, so the bytes are buffered in memory first.
                    var memoryStream = new MemoryStream();
                    await myFile.CopyToAsync(memoryStream);
                    // Rewinds the buffer so StreamContent reads it from the first byte.
                    memoryStream.Position = 0;
                    // Every part uses the form field name "file", with the browser file's name as
                    // the file name.
                    content.Add(new StreamContent(memoryStream), "file", browserFile.Name);
                }

                // Send the request
                var response = await httpClient.PostAsync("https://localhost:7010/api/Images/MultiUpload", content);

                if (response.IsSuccessStatusCode)
                {
                    // The JSON read can yield null; the message then joins an empty list, while
                    // the null is still stored on the DTO.
                    responseUrls = await response.Content.ReadFromJsonAsync<List<string>>();
                    Snackbar.Add($"Upload successful: {string.Join(", ", responseUrls ?? new List<string>())}", Severity.Success);
                    headphones.ImageUrls = responseUrls;
                    await Clear();
                }
                else
                {
                    Snackbar.Add($"Upload failed. Status code: {response.StatusCode}", Severity.Error);
                    await Clear();
                }
            }
            catch (Exception ex)
            {
                Snackbar.Add($"Error during file upload: {ex.Message}", Severity.Error);
            }
        }
        /// <summary>
        /// Adds the primary border colour to the default classes while a drag is over the area.
        /// </summary>
        private void SetDragClass() => _dragClass = $"{DefaultDragClass} mud-border-primary";
        private void ClearDragClass() => _dragClass = DefaultDragClass;
    }
}
