/*
 * Renders a form for a new keyboard, built in code from MudBlazor components, and posts it to the
 * keyboards API. The keyboard field is the single model: each text field and both switches read it
 * when rendered and write to it through ValueChanged callbacks. BuildRenderTree centers the card
 * from BuildCard, which holds the heading, BuildCardContent with its two field columns and
 * Description, and BuildActions. Save posts keyboard as JSON and leaves for /keyboards through
 * Cancel only on success.
 */
using MudBlazor;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http;
using CYDAREL.Admin.Models.KeyboardDTOs;
using System.Text;
using Newtonsoft.Json;
using System.Net;

namespace CYDAREL.Admin.Pages.KeyboardPages
{
    [Route("/keyboards/add")]
    public class Add : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigation { get; set; }

        /// <summary>
        /// Starts empty and is the object Save serializes, so whatever the inputs last stored is
        /// what gets posted.
        /// </summary>
        private AddKeyboardDto keyboard = new AddKeyboardDto();
        private List<string> errors = new List<string>();

        /// <summary>
        /// Places the 8-wide card item between two empty 2-wide items so the card sits centered in
        /// the grid's 12 columns.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            // Sequence numbers keep rising across the nested fragments. Each one is a fixed
            // literal, which is what the diff needs to match frames between renders.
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
                card.AddAttribute(5, "ChildContent", (RenderFragment)(header => header.AddMarkupContent(6, "<h3>Add new Keyboard</h3>")));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(7);
                card.AddAttribute(8, "ChildContent", (RenderFragment)BuildCardContent);
                card.CloseComponent();

                card.OpenComponent<MudCardActions>(9);
                card.AddAttribute(10, "Class", "d-flex justify-center");
                card.AddAttribute(11, "ChildContent", (RenderFragment)BuildActions);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The two 6-wide columns hold seven and four text fields, and the second column also holds
        /// a row of two switches. Description follows the grid as a five-line field.
        /// </summary>
        private void BuildCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(2);
                grid.AddAttribute(3, "xs", 6);
                grid.AddAttribute(4, "ChildContent", (RenderFragment)(column =>
                {
                    // The sequence passed to AddTextField becomes the region's number, so each
                    // call needs a distinct value in this fragment, here 5 to 11.
                    AddTextField(column, 5, "Name", keyboard.Name, value => keyboard.Name = value);
                    AddTextField(column, 6, "Brand name", keyboard.BrandName, value => keyboard.BrandName = value);
                    AddTextField(column, 7, "Price", keyboard.Price, value => keyboard.Price = value);
                    AddTextField(column, 8, "Keyboard type", keyboard.Keyboard_type, value => keyboard.Keyboard_type = value);
                    AddTextField(column, 9, "Switch type", keyboard.Switch_type, value => keyboard.Switch_type = value);
                    AddTextField(column, 10, "Interface", keyboard.Interface, value => keyboard.Interface = value);
                    AddTextField(column, 11, "Backlight", keyboard.Backlight, value => keyboard.Backlight = value);
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(12);
                grid.AddAttribute(13, "xs", 6);
                grid.AddAttribute(14, "ChildContent", (RenderFragment)(column =>
                {
                    AddTextField(column, 15, "Internal memory", keyboard.Internal_memory, value => keyboard.Internal_memory = value);
                    AddTextField(column, 16, "Number of keys", keyboard.Number_of_keys, value => keyboard.Number_of_keys = value);
                    AddTextField(column, 17, "Dimensions", keyboard.Dimensions, value => keyboard.Dimensions = value);
                    AddTextField(column, 18, "Weight", keyboard.Weight, value => keyboard.Weight = value);

                    column.OpenComponent<MudItem>(19);
                    column.AddAttribute(20, "Class", "d-flex");
                    // The d-flex item lays the two switches side by side, and the second switch's
                    // mx-10 class spaces it from the first.
                    column.AddAttribute(21, "ChildContent", (RenderFragment)(switches =>
                    {
                        AddSwitch(switches, 22, null, keyboard.Palm_rest, value => keyboard.Palm_rest = value, "Palm rest");
                        AddSwitch(switches, 23, "mx-10", keyboard.Cable_laying, value => keyboard.Cable_laying = value, "Cable laying");
                    }));
                    column.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();

            // Sequence 24 is above the grid's 0 and 1 in this builder, so the frames in this
            // builder stay in rising order.
            AddTextField(builder, 24, "Description", keyboard.Description, value => keyboard.Description = value, 5);
        }

        /// <summary>
        /// Both handlers are bound to this component, so Blazor re-renders after each one. Save
        /// returns at its first await, before its response arrives.
        /// </summary>
        private void BuildActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(2, "Variant", Variant.Filled);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(4, "Cancel")));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(5);
            builder.AddAttribute(6, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddAttribute(7, "Class", "ms-2");
            builder.AddAttribute(8, "Variant", Variant.Filled);
            builder.AddAttribute(9, "Color", Color.Primary);
            builder.AddAttribute(10, "ChildContent", (RenderFragment)(content => content.AddContent(11, "Save")));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps one MudTextField&lt;T&gt; in a region at the given sequence so its internal
        /// numbers 0 to 7 cannot clash with sibling frames. Lines is set only when lines has a
        /// value: null, the default, gives a single-line field, while any supplied number is passed
        /// on as is, for example 5 for Description.
        /// </summary>
        private void AddTextField<T>(RenderTreeBuilder builder, int sequence, string label, T value, Action<T> setValue, int? lines = null)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTextField<T>>(0);
            if (lines.HasValue)
            {
                builder.AddAttribute(1, "Lines", lines.Value);
            }
            builder.AddAttribute(2, "Label", label);
            builder.AddAttribute(3, "Variant", Variant.Outlined);
            builder.AddAttribute(4, "Margin", Margin.Dense);
            builder.AddAttribute(5, "Class", "mt-4");
            builder.AddAttribute(6, "Value", value);
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Emits one labelled MudSwitch&lt;bool&gt; in its own region. Class is added only when
        /// cssClass is not null, so the first switch gets no class and the second gets mx-10.
        /// </summary>
        private void AddSwitch(RenderTreeBuilder builder, int sequence, string cssClass, bool value, Action<bool> setValue, string label)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudSwitch<bool>>(0);
            if (cssClass != null)
            {
                builder.AddAttribute(1, "Class", cssClass);
            }
            // The icon and its colour are chosen from the value captured at render time, so they
            // only update when the component re-renders after ValueChanged stores the new value.
            builder.AddAttribute(2, "ThumbIcon", value ? Icons.Material.Filled.Done : Icons.Material.Filled.Close);
            builder.AddAttribute(3, "ThumbIconColor", value ? Color.Success : Color.Error);
            builder.AddAttribute(4, "Value", value);
            // For example, toggling Palm rest on calls setValue(true), so keyboard.Palm_rest
            // becomes true and the next render shows a green Done thumb.
            builder.AddAttribute(5, "ValueChanged", EventCallback.Factory.Create<bool>(this, setValue));
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(content => content.AddContent(7, label)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Setting forceLoad to false keeps navigation inside the running app instead of reloading
        /// the page from the server.
        /// </summary>
        private void Cancel()
        {
            navigation.NavigateTo("/keyboards",forceLoad:false);
        }

        /// <summary>
        /// Declared async void, so the click callback is not awaited; an exception thrown by
        /// PostAsync, such as a network failure, is caught here and shown as the server notice.
        /// </summary>
        private async void Save()
        {
            // Serialization happens outside the try, so the catch below covers only the request
            // itself.
            var keyboardJson = new StringContent(JsonConvert.SerializeObject(keyboard), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                response = await httpClient.PostAsync("https://localhost:7010/api/keyboards", keyboardJson);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Keyboard added successfully!", Severity.Success);
                // Only success leaves the page through Cancel, so the form's input stays when the
                // request is rejected.
                Cancel();
            }
            else if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                Snackbar.Add("Informations isn't valid", Severity.Warning);
            }
            else
            {
                // Any other status, for example 500 or 404, is reported as a server problem and
                // leaves the form as it is.
                Snackbar.Add("Some problem with the server", Severity.Error);
            }

        }
    }
}
