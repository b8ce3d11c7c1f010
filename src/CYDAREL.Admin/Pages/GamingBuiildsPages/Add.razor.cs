/*
 * Renders and runs the page for adding a gaming build, with the whole UI built in code through
 * BuildRenderTree instead of markup. BuildRenderTree centers a card in a 2-8-2 grid. The card
 * holds two columns of text fields bound to one AddGamingBuildsDTO, a description box, the
 * file-upload area, and Cancel and Save actions. Picked files collect in _fileNames and
 * browserFiles; Upload posts them and writes the returned URLs into the DTO's ImageUrls, and Save
 * then posts the DTO as JSON. An upload must come before Save for its URLs to be sent.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Text;
using CYDAREL.Admin.Models.GamingBuildsDTOs;

namespace CYDAREL.Admin.Pages.GamingBuiildsPages
{
    /// <summary>
    /// Derives from ComponentBase directly and overrides BuildRenderTree, so every sequence number
    /// below is fixed in source. The renderer diffs by these numbers, so each must stay the same
    /// for its call site between renders.
    /// </summary>
    [Route("/gamingBuilds/add")]
    public class Add : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private NavigationManager navigation { get; set; }

        /// <summary>
        /// The only copy of the form's state: each text field's ValueChanged callback writes
        /// straight into it, Upload fills ImageUrls, and Save serializes it.
        /// </summary>
        private AddGamingBuildsDTO gamingBuilds = new AddGamingBuildsDTO();
        /// <summary>
        /// Read when the activator content renders, so a change shows on the next render.
        /// </summary>
        private string _dragClass = DefaultDragClass;
        /// <summary>
        /// Feeds both the chips listing picked files and the Disabled state of the Upload and Clear
        /// buttons, which are both disabled while it is empty.
        /// </summary>
        private readonly List<string> _fileNames = new();
        /// <summary>
        /// The latest URL list from the upload endpoint; the same instance becomes
        /// gamingBuilds.ImageUrls.
        /// </summary>
        private List<string> responseUrls = new List<string>();
        /// <summary>
        /// Set by the reference capture in BuildFileUpload once the upload has rendered; the Open
        /// file picker button calls OpenFilePickerAsync on it.
        /// </summary>
        private MudFileUpload<IReadOnlyList<IBrowserFile>> fileUpload;

        /// <summary>
        /// Lays out the 12-column grid as an empty 2-wide item, the 8-wide card and another empty
        /// 2-wide item, which centers the card.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            // Each ChildContent is a RenderFragment lambda with its own builder, so numbering
            // inside it starts again at 0 without clashing with the outer sequences.
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddAttribute(1, "xs", 2);
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(2);
                grid.AddAttribute(3, "xs", 8);
                grid.AddAttribute(4, "ChildContent", (RenderFragment)BuildCard);
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(5);
                grid.AddAttribute(6, "xs", 2);
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Builds a card with a centered header, the form content and centered action buttons,
        /// where each section's body is a RenderFragment delegate to one of the methods below.
        /// </summary>
        private void BuildCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Class", "mt-4");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(0);
                card.AddAttribute(1, "Class", "d-flex justify-center");
                card.AddAttribute(2, "ChildContent", (RenderFragment)(header =>
                {
                    header.AddMarkupContent(0, "<h3>Add new Gaming build</h3>");
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(3);
                card.AddAttribute(4, "ChildContent", (RenderFragment)BuildCardContent);
                card.CloseComponent();

                card.OpenComponent<MudCardActions>(5);
                card.AddAttribute(6, "Class", "d-flex justify-center");
                card.AddAttribute(7, "ChildContent", (RenderFragment)BuildCardActions);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Puts two equal 6-wide columns in a grid, then adds a 5-line Description field below the
        /// grid across the card's full width.
        /// </summary>
        private void BuildCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddAttribute(1, "xs", 6);
                grid.AddAttribute(2, "ChildContent", (RenderFragment)BuildLeftColumn);
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(3);
                grid.AddAttribute(4, "xs", 6);
                grid.AddAttribute(5, "ChildContent", (RenderFragment)BuildRightColumn);
                grid.CloseComponent();
            }));
            builder.CloseComponent();

            // Sequence 2 follows the grid's 0 and 1, and BuildTextField numbers its attributes
            // inside a region opened at 2, so they cannot clash with the grid's.
            BuildTextField(builder, 2, "Description", gamingBuilds.Description, value => gamingBuilds.Description = value, 5);
        }

        /// <summary>
        /// Each call passes its own sequence, which BuildTextField turns into a region, so all
        /// eight fields can reuse the same inner numbers.
        /// </summary>
        private void BuildLeftColumn(RenderTreeBuilder builder)
        {
            BuildTextField(builder, 0, "Name", gamingBuilds.Name, value => gamingBuilds.Name = value);
            BuildTextField(builder, 1, "Brand name", gamingBuilds.BrandName, value => gamingBuilds.BrandName = value);
            // Price is a double, so T is inferred as double and this field becomes a
            // MudTextField<double>, while the others are string fields.
            BuildTextField(builder, 2, "Price", gamingBuilds.Price, value => gamingBuilds.Price = value);
            BuildTextField(builder, 3, "MotherBoard", gamingBuilds.MotherBoard, value => gamingBuilds.MotherBoard = value);
            BuildTextField(builder, 4, "CPU", gamingBuilds.CPU, value => gamingBuilds.CPU = value);
            BuildTextField(builder, 5, "GPU", gamingBuilds.GPU, value => gamingBuilds.GPU = value);
            BuildTextField(builder, 6, "RAM", gamingBuilds.RAM, value => gamingBuilds.RAM = value);
            BuildTextField(builder, 7, "SSD", gamingBuilds.SSD, value => gamingBuilds.SSD = value);
        }

        /// <summary>
        /// Adds four more fields at sequences 0 to 3, then the upload stack at 4, whose attributes
        /// 5 and 6 follow without reusing a number at this level.
        /// </summary>
        private void BuildRightColumn(RenderTreeBuilder builder)
        {
            BuildTextField(builder, 0, "HDD", gamingBuilds.HDD, value => gamingBuilds.HDD = value);
            BuildTextField(builder, 1, "PSU", gamingBuilds.PSU, value => gamingBuilds.PSU = value);
            BuildTextField(builder, 2, "Cooler", gamingBuilds.Cooler, value => gamingBuilds.Cooler = value);
            BuildTextField(builder, 3, "Case", gamingBuilds.Case, value => gamingBuilds.Case = value);

            // The stack's full width lets the drop zone and toolbar span the right column.
            builder.OpenComponent<MudStack>(4);
            builder.AddAttribute(5, "Style", "width: 100%");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)BuildFileUpload);
            builder.CloseComponent();
        }

        /// <summary>
        /// Renders one outlined, dense text field: value is shown as given, and setValue runs on
        /// each change. The callback is created through EventCallback.Factory with this as
        /// receiver, so the page re-renders after the DTO changes. OpenRegion gives each call a
        /// private sequence space for its inner numbers 1 to 7.
        /// </summary>
        private void BuildTextField<T>(RenderTreeBuilder builder, int sequence, string label, T value, Action<T> setValue, int? lines = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTextField<T>>(0);
            // A null lines omits the Lines attribute and leaves the component's default; only
            // Description passes 5.
            if (lines.HasValue)
                builder.AddAttribute(1, "Lines", lines.Value);
            builder.AddAttribute(2, "Label", label);
            builder.AddAttribute(3, "Variant", Variant.Outlined);
            builder.AddAttribute(4, "Margin", Margin.Dense);
            builder.AddAttribute(5, "Class", "mt-4");
            builder.AddAttribute(6, "Value", value);
            // The setValue lambdas write into gamingBuilds, so edits land in the DTO with no
            // separate binding step.
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Renders the upload input, whose visible activator is a drop zone listing the picked file
        /// names, followed by a toolbar with Open file picker, Upload and Clear buttons.
        /// </summary>
        private void BuildFileUpload(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudFileUpload<IReadOnlyList<IBrowserFile>>>(0);
            // The component keeps earlier picks, and this class keeps its own lists, which only
            // Clear empties.
            builder.AddAttribute(1, "AppendMultipleFiles", true);
            // Each selection goes to OnInputFileChanged, which records the names and files.
            builder.AddAttribute(2, "OnFilesChanged", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, OnInputFileChanged));
            builder.AddAttribute(3, "Hidden", false);
            builder.AddAttribute(3, "MaximumFileCount", int.MaxValue);
            builder.AddAttribute(4, "InputClass", "absolute mud-width-full mud-height-full overflow-hidden z-20");
            // The invisible input is stretched over the drop zone by InputClass, so files dropped
            // on the zone reach the input.
            builder.AddAttribute(5, "InputStyle", "opacity:0");
            // Drag enter highlights the zone, while leave and end restore it; because the handlers
            // run through EventCallbacks, the new class shows after the re-render they cause.
            builder.AddAttribute(6, "ondragenter", EventCallback.Factory.Create<DragEventArgs>(this, SetDragClass));
            builder.AddAttribute(7, "ondragleave", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
            builder.AddAttribute(8, "ondragend", EventCallback.Factory.Create<DragEventArgs>(this, ClearDragClass));
            // Every click inside the activator content opens the browser picker, so it holds only
            // the drop zone; the toolbar follows the upload and opens the picker through its
            // reference.
            builder.AddAttribute(9, "ActivatorContent", (RenderFragment)(template =>
            {
                template.OpenComponent<MudPaper>(0);
                template.AddAttribute(1, "Height", "110px");
                template.AddAttribute(2, "Outlined", true);
                template.AddAttribute(3, "Class", _dragClass);
                template.AddAttribute(4, "ChildContent", (RenderFragment)(paper =>
                {
                    paper.OpenComponent<MudText>(0);
                    paper.AddAttribute(1, "style", "font-size: 14px;");
                    paper.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
                    {
                        text.AddContent(0, "We support drag and drop!");
                    }));
                    paper.CloseComponent();

                    // Adds one chip per recorded name, all at sequence 3, which Blazor allows for
                    // elements emitted inside a loop.
                    foreach (var fileName in _fileNames)
                    {
                        paper.OpenComponent<MudChip<string>>(3);
                        paper.AddAttribute(4, "Color", Color.Dark);
                        paper.AddAttribute(5, "style", "font-size: 12px;");
                        paper.AddAttribute(6, "Text", fileName);
                        paper.CloseComponent();
                    }
                }));
                template.CloseComponent();
            }));
            // The reference is captured after rendering, so fileUpload is null during the first
            // render and set by the time a button can be clicked.
            builder.AddComponentReferenceCapture(10, upload => fileUpload = (MudFileUpload<IReadOnlyList<IBrowserFile>>)upload);
            builder.CloseComponent();

            builder.OpenComponent<MudToolBar>(11);
            builder.AddAttribute(12, "Gutters", false);
            builder.AddAttribute(13, "Class", "relative d-flex justify-end gap-4 z-30");
            builder.AddAttribute(14, "ChildContent", (RenderFragment)(toolBar =>
            {
                toolBar.OpenComponent<MudButton>(0);
                toolBar.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => fileUpload.OpenFilePickerAsync()));
                toolBar.AddAttribute(2, "Color", Color.Primary);
                toolBar.AddAttribute(4, "Variant", Variant.Filled);
                toolBar.AddAttribute(5, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddContent(0, "Open file picker");
                }));
                toolBar.CloseComponent();

                toolBar.OpenComponent<MudButton>(6);
                // Shares the disabled rule with Clear: !_fileNames.Any() is true only while no
                // file name is recorded.
                toolBar.AddAttribute(7, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Upload));
                toolBar.AddAttribute(8, "Color", Color.Primary);
                toolBar.AddAttribute(9, "Disabled", !_fileNames.Any());
                toolBar.AddAttribute(10, "Variant", Variant.Filled);
                toolBar.AddAttribute(11, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddContent(0, "Upload");
                }));
                toolBar.CloseComponent();

                toolBar.OpenComponent<MudButton>(12);
                toolBar.AddAttribute(13, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Clear));
                toolBar.AddAttribute(14, "Color", Color.Error);
                toolBar.AddAttribute(15, "Disabled", !_fileNames.Any());
                toolBar.AddAttribute(16, "Variant", Variant.Filled);
                toolBar.AddAttribute(17, "ChildContent", (RenderFragment)(button =>
                {
                    button.AddContent(0, "Clear");
                }));
                toolBar.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Cancel leaves without sending anything; Save posts the DTO and stays on the page if the
        /// post does not succeed.
        /// </summary>
        private void BuildCardActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(2, "Variant", Variant.Filled);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(0, "Cancel");
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(4);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddAttribute(6, "Class", "ms-2");
            builder.AddAttribute(7, "Variant", Variant.Filled);
            builder.AddAttribute(8, "Color", Color.Primary);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(0, "Save");
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Leaves for /gamingBuilds without sending the DTO.
        /// </summary>
        private void Cancel()
        {
            navigation.NavigateTo("/gamingBuilds", forceLoad: false);
        }

        /// <summary>
        /// Posts the DTO once as JSON through Newtonsoft, which keeps C# names such as MotherBoard
        /// as keys. ImageUrls holds whatever the last successful Upload set, or the empty list it
        /// started with.
        /// </summary>
        private async Task Save()
        {
            try
            {
                var json = JsonConvert.SerializeObject(gamingBuilds);
                Console.WriteLine("Request JSON: " + json);

                var response = await httpClient.PostAsync(
                    "https://localhost:7010/api/gamingBuilds",
                    new StringContent(json, Encoding.UTF8, "application/json")
                );

                // Only a success status leaves the page; a failed status or an exception keeps the
                // form filled for another try.
                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Gaming build saved successfully!", Severity.Success);
                    navigation.NavigateTo("/gamingBuilds", forceLoad: false);
                }
                else
                {
                    Snackbar.Add($"Failed to save gamingBuilds. Status code: {response.StatusCode}", Severity.Error);
                }
            }
            catch (Exception ex)
            {
                Snackbar.Add("An error occurred: " + ex.Message, Severity.Error);
            }
        }

        /// <summary>
        /// Empties the picked names and files, which disables Upload and Clear on the next render,
        /// and restores the drop-zone style. gamingBuilds.ImageUrls is left as it is.
        /// </summary>
        private async Task Clear()
        {
            _fileNames.Clear();
            browserFiles?.Clear();
            ClearDragClass();
            await Task.Delay(100);
        }

        private const string DefaultDragClass = "relative rounded-lg border-2 border-dashed pa-4 mt-4 mud-width-full mud-height-full z-10";

        /// <summary>
        /// Null until the first file is picked. Being a set, it holds an instance once even when it
        /// is added again, while _fileNames records every add.
        /// </summary>
        private HashSet<IBrowserFile> browserFiles;

        /// <summary>
        /// Handles one selection event, and files build up across selections, so the limit of 10
        /// applies per selection: picking 6 files twice records 12.
        /// </summary>
        private void OnInputFileChanged(InputFileChangeEventArgs e)
        {
            ClearDragClass();
            if (e != null)
            {
                // GetMultipleFiles throws if more than 10 files are chosen in one selection, so such
                // a selection is refused.
                if (e.FileCount > 10)
                {
                    Snackbar.Add($"Error: Attempting to upload {e.FileCount} files, but only 10 are allowed!", Severity.Error);
                    return;
                }
                // Returns the files of this selection, already checked to number at most 10.
                foreach (var file in e.GetMultipleFiles(10))
                {
                    _fileNames.Add(file.Name);
                    if (browserFiles == null)
                        browserFiles = new HashSet<IBrowserFile>();
                    browserFiles.Add(file);
                }
            }
        }

        /// <summary>
        /// Reads each picked file into its own 30 MB buffer, posts all files in one multipart
        /// request, and on success stores the returned URLs in the DTO. The Upload button is
        /// disabled while no names are recorded, so browserFiles is set whenever the button can
        /// trigger this.
        /// </summary>
        private async Task Upload()
        {
            var content = new MultipartFormDataContent();
            // 31457280 is 30 × 1024 × 1024. It serves as both the buffer size and OpenReadStream's
            // limit, so any file that opens fits the buffer.
            const int chunkBufferSize = 31457280; // 30MB maximum size per file
            try
            {
                foreach (var browserFile in browserFiles)
                {
                    // Each read fills the buffer from currentOffset onward, so reads accumulate
                    // rather than overwrite. For example, a 5,000,000-byte file read as 3,000,000
                    // and then 2,000,000 bytes ends at 5,000,000 after a final read of 0.
                    var currentOffset = 0;
                    var buffer = new byte[chunkBufferSize];
                    // A larger file makes OpenReadStream throw, which the catch below reports.
                    using (var myFile = browserFile.OpenReadStream(chunkBufferSize))
                    {
                        int bytesRead;
                        // For a file of exactly 30 MB the buffer fills; the next read then asks
                        // for 0 bytes and returns 0, which ends the loop.
                        while ((bytesRead = await myFile.ReadAsync(buffer, currentOffset, buffer.Length - currentOffset)) != 0)
                        {
                            currentOffset += bytesRead;
                        }
                    }
                    // The MemoryStream wraps only the first currentOffset bytes of this file's
                    // buffer, and because each file gets a fresh buffer, no two parts share data.
                    content.Add(new StreamContent(new MemoryStream(buffer, 0, currentOffset)), "file",
                        browserFile.Name);
                }

                // All parts go out in one request, and the body is then read as a JSON array of
                // URL strings.
                var response =
                    await httpClient.PostAsync("https://localhost:7010/api/Images/MultiUpload", content);
                if (response.IsSuccessStatusCode)
                {
                    responseUrls = await response.Content.ReadFromJsonAsync<List<string>>();
                    Snackbar.Add($"Upload successful: {string.Join(", ", responseUrls ?? new List<string>())}", Severity.Success);
                    // Replaces any earlier URLs rather than adding to them.
                    gamingBuilds.ImageUrls = responseUrls;
                    await Clear();
                }
                else
                {
                    Snackbar.Add($"Upload failed. Status code: {response.StatusCode}", Severity.Error);
                    // A failed status also clears the selection, so the files must be picked
                    // again, while an exception skips Clear and keeps them.
                    await Clear();
                }
            }
            catch (Exception ex)
            {
                Snackbar.Add("Error during file upload: " + ex.Message, Severity.Error);
            }
        }

        /// <summary>
        /// Highlights the drop-zone border while a drag is over it; ClearDragClass restores the
        /// plain border.
        /// </summary>
        private void SetDragClass()
            => _dragClass = $"{DefaultDragClass} mud-border-primary";

        private void ClearDragClass()
            => _dragClass = DefaultDragClass;
    }
}
