/*
 * Shows one RAM record inside a MudDialog opened from the RAMs table. OnInitializedAsync loads the
 * record whose Id the opener passed. The render tree lays out its fields in a two-column grid,
 * with the images beside them and the description below in a read-only text field. Until the GET
 * completes, ram is a fresh RAMDto, so the first render shows empty values; Blazor renders again
 * once initialization finishes.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.RAMDTOs;

namespace CYDAREL.Admin.Pages.RAMPages
{

    public class View : ComponentBase
    {
        [CascadingParameter] private MudDialogInstance MudDialog { get; set; }
        /// <summary>
        /// Set by the opener as a string and appended unchanged to the API URL.
        /// </summary>
        [Parameter]
        public string Id { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        /// <summary>
        /// Replaced wholesale by the fetched record; if the request fails, it stays as this empty
        /// instance.
        /// </summary>
        private RAMDto ram = new RAMDto();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)BuildDialogContent);
            builder.CloseComponent();
        }

        private void BuildDialogContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                // xs 6 of the grid's 12 columns puts the details and the images side by side, each
                // taking half the width.
                grid.AddAttribute(1, "xs", 6);
                grid.AddAttribute(2, "ChildContent", (RenderFragment)(details =>
                {
                    // Each detail gets its own region sequence, so AddDetail can reuse 0 to 2
                    // inside it.
                    AddDetail(details, 0, "Name: ", ram.Name);
                    AddDetail(details, 1, "BrandName: ", ram.BrandName);
                    AddDetail(details, 2, "Price: ", ram.Price);
                    AddDetail(details, 3, "Capacity: ", ram.Capacity);
                    AddDetail(details, 4, "Memory Frequency: ", ram.Memory_frequency);
                    AddDetail(details, 5, "Technologies: ", ram.Technologies);
                    AddDetail(details, 6, "Backlight: ", ram.Backlight);
                }));
                grid.CloseComponent();
                grid.OpenComponent<MudItem>(3);
                grid.AddAttribute(4, "xs", 6);
                grid.AddAttribute(5, "ChildContent", (RenderFragment)(images =>
                {
                    // Renders one MudImage per URL, each at 300 by 300 with its content contained.
                    // The shared sequence number suits siblings repeated by a loop.
                    foreach (string url in ram.ImageUrls)
                    {
                        images.OpenComponent<MudImage>(0);
                        images.AddAttribute(1, "ObjectFit", ObjectFit.Contain);
                        images.AddAttribute(2, "Src", url);
                        images.AddAttribute(3, "Alt", "");
                        images.AddAttribute(4, "Elevation", 25);
                        images.AddAttribute(5, "Class", "rounded-lg");
                        images.AddAttribute(6, "Width", 300);
                        images.AddAttribute(7, "Height", 300);
                        images.CloseComponent();
                    }
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(2);
            builder.CloseComponent();

            builder.OpenComponent<MudText>(3);
            builder.AddAttribute(4, "Typo", Typo.subtitle1);
            builder.AddAttribute(5, "Class", "my-5");
            builder.AddAttribute(6, "ChildContent", (RenderFragment)(text =>
            {
                text.OpenComponent<MudTextField<string>>(0);
                text.AddAttribute(1, "ReadOnly", true);
                text.AddAttribute(2, "Lines", 5);
                text.AddAttribute(3, "Label", "Description");
                text.AddAttribute(4, "Variant", Variant.Outlined);
                text.AddAttribute(5, "Margin", Margin.Dense);
                text.AddAttribute(6, "Class", "mt-4");
                text.AddAttribute(7, "Value", ram.Description);
                // ReadOnly keeps the user from typing, so this callback only writes into the local
                // ram copy, and nothing is sent back.
                text.AddAttribute(8, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { ram.Description = value; }));
                text.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private static void AddDetail(RenderTreeBuilder builder, int sequence, string label, object value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(text =>
            {
                text.AddContent(0, label);
                // Label and value are separate content nodes, so the value renders as its ToString
                // text. The br after the MudText puts each detail on its own line.
                text.AddContent(1, value);
            }));
            builder.CloseComponent();
            builder.AddMarkupContent(2, "<br>");
            builder.CloseRegion();
        }

        protected override async Task OnInitializedAsync()
        {
            // Runs once per dialog instance, so each time the dialog opens it fetches fresh data
            // for that id.
            var response = await httpClient.GetAsync("https://localhost:7010/api/ram/" + Id);

            if (response.IsSuccessStatusCode)
            {
                ram = await response.Content.ReadFromJsonAsync<RAMDto>();
            }
        }
    }
}
