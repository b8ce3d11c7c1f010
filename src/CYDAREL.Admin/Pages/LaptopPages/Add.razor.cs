/*
 * Renders a hand-built Blazor admin form for a new laptop, using MudBlazor components, and posts
 * it as JSON. BuildRenderTree centres a card between two empty side columns, and BuildCard fills
 * that card with a header, the fields from BuildFields and the buttons from BuildActions. Each
 * text field reads its value from the shared laptop object and writes edits back through a setter
 * lambda, so Save sends whatever was last entered. Save posts that object and reports the outcome
 * in a snackbar.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Newtonsoft.Json;
using CYDAREL.Admin.Models.LaptopDTOs;

namespace CYDAREL.Admin.Pages.LaptopPages
{
    /// <summary>
    /// The page answers at /laptops/add, and Cancel returns to /laptops, the list this form adds
    /// to.
    /// </summary>
    [Route("/laptops/add")]
    public class Add : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigation { get; set; }

        /// <summary>
        /// Every field setter and Save use this one instance, so it is the only copy of the form's
        /// state.
        /// </summary>
        private AddLaptopDto laptop = new AddLaptopDto();
        List<string> errors = new List<string>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            // The column widths 2 + 8 + 2 add up to MudGrid's 12-column row, so the card takes the
            // middle two-thirds. Each RenderFragment has its own sequence numbering, which is why
            // every lambda starts again at 0.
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
                    header.AddMarkupContent(0, "<h3>Add new Laptop</h3>");
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(3);
                card.AddAttribute(4, "ChildContent", (RenderFragment)BuildFields);
                card.CloseComponent();

                card.OpenComponent<MudCardActions>(5);
                card.AddAttribute(6, "Class", "d-flex justify-center");
                card.AddAttribute(7, "ChildContent", (RenderFragment)BuildActions);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildFields(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddAttribute(1, "xs", 6);
                grid.AddAttribute(2, "ChildContent", (RenderFragment)(column =>
                {
                    // Each call gets its own sequence number because AddTextField wraps its frames
                    // in a region. T is inferred from each DTO property's type, and
                    // MudTextField<T> converts the typed text to that type.
                    AddTextField(column, 0, "Name", laptop.Name, value => laptop.Name = value);
                    AddTextField(column, 1, "Brand name", laptop.BrandName, value => laptop.BrandName = value);
                    AddTextField(column, 2, "Price", laptop.Price, value => laptop.Price = value);
                    AddTextField(column, 3, "Processor", laptop.Processor, value => laptop.Processor = value);
                    AddTextField(column, 4, "RAM", laptop.RAM, value => laptop.RAM = value);
                    AddTextField(column, 5, "Storage", laptop.Storage, value => laptop.Storage = value);
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(3);
                grid.AddAttribute(4, "xs", 6);
                grid.AddAttribute(5, "ChildContent", (RenderFragment)(column =>
                {
                    AddTextField(column, 0, "Video card", laptop.Video_card, value => laptop.Video_card = value);
                    AddTextField(column, 1, "Screen", laptop.Screen, value => laptop.Screen = value);
                    AddTextField(column, 2, "Extra", laptop.Extra, value => laptop.Extra = value);
                    AddTextField(column, 3, "Wi-fi", laptop.Wi_Fi, value => laptop.Wi_Fi = value);
                    AddTextField(column, 4, "RTX or AMD", laptop.RTX_or_AMD, value => laptop.RTX_or_AMD = value);
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();

            // This field comes after the grid, outside both columns, so it spans the full card
            // width. It uses sequence 2 because the grid frames used 0 and 1, and its five lines
            // give a multi-line box.
            AddTextField(builder, 2, "Description", laptop.Description, value => laptop.Description = value, 5);
        }

        private void BuildActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            // Passing this as the receiver makes the component re-render after the handler runs.
            // Cancel takes no arguments, and the factory accepts that shape for a MouseEventArgs
            // callback.
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddAttribute(2, "Variant", Variant.Filled);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Cancel")));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(4);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddAttribute(6, "Class", "ms-2");
            builder.AddAttribute(7, "Variant", Variant.Filled);
            builder.AddAttribute(8, "Color", Color.Primary);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(button => button.AddContent(0, "Save")));
            builder.CloseComponent();
        }

        /// <summary>
        /// The region gives the inner frames their own numbering, so every field can reuse 0–7
        /// without clashing with its siblings. When lines is null, sequence 1 is simply skipped,
        /// which is allowed because sequence numbers only have to increase.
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
            // The value flows one way into laptop here and comes back through Value on the next
            // render, so the field and the DTO stay in step.
            builder.AddAttribute(7, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void Cancel()
        {
            // With forceLoad false, the app routes on the client instead of reloading the whole
            // page.
            navigation.NavigateTo("/laptops", forceLoad: false);
        }

        /// <summary>
        /// async void is the shape the click callback wraps, so the caller awaits nothing; a failed
        /// connection from PostAsync is caught here and shown as a server problem.
        /// </summary>
        private async void Save()
        {
            // The whole DTO is serialized with default Newtonsoft settings, so the JSON uses the
            // C# property names as they stand, such as Video_card and Wi_Fi.
            var content = new StringContent(
                JsonConvert.SerializeObject(laptop),
                System.Text.Encoding.UTF8, "application/json");

            HttpResponseMessage result;
            try
            {
                // Any exception from the request lands in the catch below, so a connection failure
                // shows the same message as a server error.
                result = await httpClient.PostAsync("https://localhost:7010/api/laptops", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }

            // IsSuccessStatusCode covers every 2xx status, for example 200 or 201.
            if (result.IsSuccessStatusCode)
            {
                Snackbar.Add("Laptop added successfully!", Severity.Success);
                // Only success leaves the page through Cancel, so the form stays when the data was
                // rejected.
                Cancel();
            }
            else if (result.StatusCode == HttpStatusCode.BadRequest)
            {
                // A 400 is taken to mean the server rejected the submitted data, so only a warning
                // is shown and the entered values stay in the form for correction.
                Snackbar.Add("Informations isn't valid", Severity.Warning);
            }
            else
            {
                // Every other status, such as 404 or 500, falls through to this generic error.
                Snackbar.Add("Some problem with the server", Severity.Error);
            }

        }
    }
}
