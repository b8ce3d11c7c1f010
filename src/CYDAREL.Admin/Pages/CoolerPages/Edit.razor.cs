/*
 * Renders an edit form for one cooler, loads it from the API by the route id, lets the user upload
 * images and sends the edited values back. OnInitializedAsync fills the shared cooler object with
 * a GET. Every text field reads from that object and writes back to it through its ValueChanged
 * callback, and LoadFile replaces its ImageUrls with the list the upload endpoint returns. Save
 * copies that object, plus the route Id, into an update DTO and PUTs it. The markup is built by
 * hand with RenderTreeBuilder, and BuildRenderTree nests the card, the two field columns and the
 * action buttons through RenderFragment delegates.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Newtonsoft.Json;
using System.Net.Http.Json;
using System.Text;
using CYDAREL.Admin.Models.CoolerDTOs;

namespace CYDAREL.Admin.Pages.CoolerPages
{
    /// <summary>
    /// The :int constraint means a path such as /Cooler/edit/abc does not match this page.
    /// </summary>
    [Route("/Cooler/edit/{Id:int}")]
    public class Edit : ComponentBase
    {
        /// <summary>
        /// Bound from the route segment. It picks the cooler in the GET and is sent as ID in the
        /// PUT body, because the PUT URL carries no id.
        /// </summary>
        [Parameter] public int Id { get; set; }

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigation { get; set; }

        /// <summary>
        /// Starts as an empty DTO because the first render runs while the GET in OnInitializedAsync
        /// is still awaited. The loaded object replaces it afterwards, and all fields and Save read
        /// whichever instance is current.
        /// </summary>
        private AddCoolerDTO cooler = new AddCoolerDTO();

        /// <summary>
        /// Checked against the selected count before any file is read, and also passed to
        /// GetMultipleFiles, which is only reached with at most this many files.
        /// </summary>
        private int maxAllowedFiles = 5;
        /// <summary>
        /// 1024 * 1024 * 5 = 5,242,880 bytes per file. OpenReadStream throws for any file larger
        /// than this, and LoadFile lists it.
        /// </summary>
        long maxFileSize = 1024 * 1024 * 5;

        /// <summary>
        /// Cleared at the start of each file selection and shown as a list under the file input. It
        /// holds at most one message per selection, since each error path returns right after
        /// adding one.
        /// </summary>
        private List<string> errors = new List<string>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Three MudItems of 2, 8 and 2 columns fill MudBlazor's 12-column grid, so the outer
            // two are empty spacers and the card sits centered at two thirds of the width.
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

        private void BuildCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddAttribute(1, "Class", "mt-4");
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(3);
                card.AddAttribute(4, "Class", "d-flex justify-center");
                card.AddAttribute(5, "ChildContent", (RenderFragment)(header =>
                {
                    header.AddMarkupContent(6, "<h3>Edit this Cooler</h3>");
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(7);
                card.AddAttribute(8, "ChildContent", (RenderFragment)(content =>
                {
                    content.OpenComponent<MudGrid>(9);
                    content.AddAttribute(10, "ChildContent", (RenderFragment)(fields =>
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
                    content.CloseComponent();

                    AddTextField(content, 20, "Description", cooler.Description, value => cooler.Description = value, 5);
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardActions>(40);
                card.AddAttribute(41, "Class", "d-flex justify-center");
                card.AddAttribute(42, "ChildContent", (RenderFragment)BuildActions);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildLeftColumn(RenderTreeBuilder builder)
        {
            // Each AddTextField call uses sequence through sequence + 7, so call sites are spaced
            // by 10 to keep their numbers from overlapping.
            AddTextField(builder, 0, "Name", cooler.Name, value => cooler.Name = value);
            AddTextField(builder, 10, "Brand name", cooler.BrandName, value => cooler.BrandName = value);
            AddTextField(builder, 20, "Price", cooler.Price, value => cooler.Price = value);
            AddTextField(builder, 30, "Type", cooler.Type, value => cooler.Type = value);
            AddTextField(builder, 40, "Socket", cooler.Socket, value => cooler.Socket = value);
            AddTextField(builder, 50, "Power dissipation", cooler.Power_dissipation, value => cooler.Power_dissipation = value);
            AddTextField(builder, 60, "Dimensions", cooler.Dimensions, value => cooler.Dimensions = value);
        }

        private void BuildRightColumn(RenderTreeBuilder builder)
        {
            AddTextField(builder, 0, "Dimensions of complete fans", cooler.Dimensions_of_complete_fans, value => cooler.Dimensions_of_complete_fans = value);
            AddTextField(builder, 10, "Bearing type", cooler.Bearing_type, value => cooler.Bearing_type = value);
            AddTextField(builder, 20, "Rotational speed", cooler.Rotational_speed, value => cooler.Rotational_speed = value);

            // LoadFile runs on each selection. The callback has this as its receiver, so the
            // component re-renders after LoadFile finishes and the error list below appears.
            builder.OpenComponent<InputFile>(30);
            builder.AddAttribute(31, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, LoadFile));
            builder.AddAttribute(32, "class", "form-control");
            builder.AddAttribute(33, "multiple", true);
            builder.CloseComponent();

            if (errors.Count > 0)
            {
                builder.OpenElement(34, "ul");
                builder.AddAttribute(35, "class", "text-danger");
                foreach (var error in errors)
                {
                    builder.OpenElement(36, "li");
                    builder.AddContent(37, error);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
        }

        private void BuildActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(2, "Variant", Variant.Filled);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(button => button.AddContent(4, "Cancel")));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(5);
            builder.AddAttribute(6, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddAttribute(7, "Class", "ms-2");
            builder.AddAttribute(8, "Variant", Variant.Filled);
            builder.AddAttribute(9, "Color", Color.Primary);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(button => button.AddContent(11, "Save")));
            builder.CloseComponent();
        }

        /// <summary>
        /// T is inferred from the property, so the MudTextField is typed to match it. Value
        /// supplies the current property value on each render, and ValueChanged runs setValue with
        /// the edited value; with this as receiver the component then re-renders. Lines is only
        /// added when lines is above zero, for example 5 for Description, and its sequence + 1 slot
        /// stays reserved either way.
        /// </summary>
        private void AddTextField<T>(RenderTreeBuilder builder, int sequence, string label, T value, Action<T> setValue, int lines = 0)
        {
            builder.OpenComponent<MudTextField<T>>(sequence);
            if (lines > 0)
            {
                builder.AddAttribute(sequence + 1, "Lines", lines);
            }
            builder.AddAttribute(sequence + 2, "Label", label);
            builder.AddAttribute(sequence + 3, "Variant", Variant.Outlined);
            builder.AddAttribute(sequence + 4, "Margin", Margin.Dense);
            builder.AddAttribute(sequence + 5, "Class", "mt-4");
            builder.AddAttribute(sequence + 6, "Value", value);
            builder.AddAttribute(sequence + 7, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            builder.CloseComponent();
        }

        /// <summary>
        /// If the GET fails, the error is shown and the page returns to the list, so a blank form
        /// can't be saved over the cooler.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            HttpResponseMessage response;
            try
            {
                // The id goes in the path, so Id 3 requests api/Cooler/3. A thrown exception and a
                // non-success status both end in Cancel.
                response = await httpClient.GetAsync($"https://localhost:7010/api/Cooler/{Id}");
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                Cancel();
                return;
            }
            if (response.IsSuccessStatusCode)
            {
                // The body is read as AddCoolerDTO, the same type the form edits.
                cooler = await response.Content.ReadFromJsonAsync<AddCoolerDTO>();
            }
            else
            {
                Snackbar.Add($"Failed to load cooler. Status code: {response.StatusCode}", Severity.Error);
                Cancel();
            }
        }

        private void Cancel()
        {
            // With forceLoad false the navigation stays inside the running app instead of
            // reloading the page.
            navigation.NavigateTo($"/Cooler", forceLoad: false);
        }

        private async Task Save()
        {
            // Newtonsoft serializes the update DTO into a JSON string body. ImageUrls is whatever
            // the cooler holds now: the loaded list, unless a successful upload has replaced it.
            var content = new StringContent(JsonConvert.SerializeObject(
                new UpdateCoolerDTO()
                {
                    ID = Id,
                    Name = cooler.Name,
                    BrandName =cooler.BrandName,
                    Price = cooler.Price,
                    Description = cooler.Description,
                    Type = cooler.Type,
                    Socket = cooler.Socket,
                    Power_dissipation = cooler.Power_dissipation,
                    Dimensions = cooler.Dimensions,
                    Dimensions_of_complete_fans = cooler.Dimensions_of_complete_fans,
                    Bearing_type = cooler.Bearing_type,
                    Rotational_speed = cooler.Rotational_speed,
                    ImageUrls = cooler.ImageUrls,
                }),
                Encoding.UTF8, "application/json");



            HttpResponseMessage response;
            try
            {
                // The id travels only inside the JSON body.
                response = await httpClient.PutAsync($"https://localhost:7010/api/Cooler", content);
            }
            catch (Exception)
            {
                // The page stays open, so the user's edits are kept for another try.
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Cooler updated successfully!", Severity.Success);
                navigation.NavigateTo("/Cooler", forceLoad: false);
            }
            else
            {
                // On a failure status the form also stays filled and the user remains here.
                Snackbar.Add($"Failed to update cooler. Status code: {response.StatusCode}", Severity.Error);
            }
        }

        async Task LoadFile(InputFileChangeEventArgs e)
        {
            // Clearing first means messages from an earlier selection disappear even when this one
            // succeeds.
            errors.Clear();

            // For example, choosing 6 files against the limit of 5 adds one message and uploads
            // none of them.
            if (e.FileCount > maxAllowedFiles)
            {
                errors.Add($"Error: Attempting to upload {e.FileCount} files, but only {maxAllowedFiles} are allowed!");
                return;
            }

            using var formData = new MultipartFormDataContent();

            foreach (var file in e.GetMultipleFiles(maxAllowedFiles))
            {
                var ms = new MemoryStream();
                // Each file is copied whole into memory before sending, so a full batch can hold
                // up to five times maxFileSize. A larger file is listed and nothing is sent.
                try
                {
                    await using var stream = file.OpenReadStream(maxFileSize);
                    await stream.CopyToAsync(ms);
                }
                catch (IOException ex)
                {
                    errors.Add($"Failed to upload file: {file.Name} - {ex.Message}");
                    return;
                }
                // CopyToAsync leaves the position at the end. Rewinding lets StreamContent send
                // the bytes from the start instead of an empty body.
                ms.Position = 0;

                // Each file goes under the same form field name "file" with its own file name. The
                // StreamContent and its memory stream are disposed along with formData when the
                // method ends.
                formData.Add(new StreamContent(ms), "file", file.Name);
            }

            HttpResponseMessage response;
            try
            {
                // Reached only after every file has been copied, and the whole selection is posted
                // as one multipart request.
                response = await httpClient.PostAsync($"https://localhost:7010/api/Images/MultiUpload", formData);
            }
            catch (Exception ex)
            {
                errors.Add($"Error: {ex.Message}");
                return;
            }

            // A non-success status only writes to the console, and both errors and ImageUrls are
            // left unchanged.
            if (response.IsSuccessStatusCode)
            {
                // Обработка успешной загрузки файла
                Console.WriteLine("File uploaded successfully.");
                // The returned list replaces ImageUrls instead of adding to it. The URLs loaded
                // with the cooler therefore drop out of the next Save unless the server's list
                // includes them.
                cooler.ImageUrls = await response.Content.ReadFromJsonAsync<List<string>>();
            }
            else
            {
                // Обработка ошибки при загрузке файла
                Console.WriteLine($"Error: {response.StatusCode} - {response.ReasonPhrase}");
            }
        }
    }
}
