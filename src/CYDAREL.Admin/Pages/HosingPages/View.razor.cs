/*
 * Shows one housing record inside a MudDialog. The record is fetched by Id when the component
 * initializes. A two-column grid pairs a labelled list of the record's fields with its images, and
 * a read-only multi-line description field sits below. The render methods all read the shared
 * housing field, which starts as an empty DTO so the first render, before the request finishes,
 * has an object to read.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;
using System.Net.Http;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.HousingDTOs;

namespace CYDAREL.Admin.Pages.HosingPages
{
    public class View : ComponentBase
    {
        [CascadingParameter]
        private MudBlazor.MudDialogInstance MudDialog { get; set; }
        [Inject]
        private HttpClient httpClient { get; set; }
        /// <summary>
        /// Starts as an empty instance because Blazor renders once while OnInitializedAsync is
        /// still awaiting, and the render methods dereference this field.
        /// </summary>
        private HousingDto? housing = new HousingDto();
        [Parameter]
        public string Id { get; set; }

        /// <summary>
        /// Runs once per component instance. On a non-success status the empty DTO is kept, so the
        /// dialog shows blank values instead of the requested record.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            HttpResponseMessage httpResponse = await httpClient.GetAsync($"https://localhost:7010/api/housings/{Id}");
            if (httpResponse.IsSuccessStatusCode)
            {
                housing = await httpResponse.Content.ReadFromJsonAsync<HousingDto>();
            }
        }

        /// <summary>
        /// The grid splits the dialog into two columns of 6 each. The details column uses
        /// RenderDetails and the images column uses RenderImages, both passed as method groups
        /// converted to RenderFragment.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudDialog>(0);
            builder.AddAttribute(1, "DialogContent", (RenderFragment)(dialog =>
            {
                dialog.OpenComponent<MudGrid>(2);
                dialog.AddAttribute(3, "ChildContent", (RenderFragment)(grid =>
                {
                    grid.OpenComponent<MudItem>(4);
                    grid.AddAttribute(5, "xs", 6);
                    grid.AddAttribute(6, "ChildContent", (RenderFragment)RenderDetails);
                    grid.CloseComponent();

                    grid.OpenComponent<MudItem>(7);
                    grid.AddAttribute(8, "xs", 6);
                    grid.AddAttribute(9, "ChildContent", (RenderFragment)RenderImages);
                    grid.CloseComponent();
                }));
                dialog.CloseComponent();

                dialog.OpenComponent<MudSpacer>(10);
                dialog.CloseComponent();

                dialog.OpenComponent<MudText>(11);
                dialog.AddAttribute(12, "Typo", Typo.subtitle1);
                dialog.AddAttribute(13, "Class", "my-5");
                dialog.AddAttribute(14, "ChildContent", (RenderFragment)(text =>
                {
                    text.OpenComponent<MudTextField<string>>(15);
                    text.AddAttribute(16, "ReadOnly", true);
                    text.AddAttribute(17, "Lines", 5);
                    text.AddAttribute(18, "Label", "Description");
                    text.AddAttribute(19, "Variant", Variant.Outlined);
                    text.AddAttribute(20, "Margin", Margin.Dense);
                    text.AddAttribute(21, "Class", "mt-4");
                    text.AddAttribute(22, "Value", housing.Description);
                    // Updates only the in-memory DTO; nothing here sends the change back to the
                    // server, and ReadOnly blocks editing anyway.
                    text.AddAttribute(23, "ValueChanged", EventCallback.Factory.Create<string>(this, value => housing.Description = value));
                    text.CloseComponent();
                }));
                dialog.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void RenderDetails(RenderTreeBuilder builder)
        {
            // Values are typed as object so strings, numbers and the formatted boolean can share
            // one array; AddContent turns each into text. Built-in fans is mapped to Yes or No
            // instead of the raw bool.
            var fields = new (string Label, object Value)[]
            {
                ("Name: ", housing.Name),
                ("Brand name: ", housing.BrandName),
                ("Price: ", housing.Price),
                ("Motherboard form factor: ", housing.Motherboard_form_factor),
                ("Size: ", housing.Size),
                ("Maximum cooler height: ", housing.Maximum_cooler_height),
                ("Maximum video card length: ", housing.Maximum_video_card_length),
                ("Dimensions: ", housing.Dimensions),
                ("Spaces for additional coolers: ", housing.Spaces_for_additional_coolers),
                ("Possibility of installing liquid cooling: ", housing.Possibility_of_installing_liquid_cooling),
                ("Connectors on the front panel: ", housing.Connectors_on_the_front_panel),
                ("Case color: ", housing.Case_color),
                ("Built in fans: ", housing.Built_in_fans ? "Yes" : "No")
            };

            for (int n = 0; n < fields.Length; n++)
            {
                // Adds a line break between fields but not before the first, so the 13 entries
                // produce 12 breaks.
                if (n > 0)
                {
                    builder.AddMarkupContent(0, "<br>");
                }

                // Copied into a local inside the loop so each ChildContent lambda captures its own
                // entry. The fragment runs later, when MudText renders, and by then n would
                // already equal fields.Length.
                var field = fields[n];
                builder.OpenComponent<MudText>(1);
                builder.AddAttribute(2, "ChildContent", (RenderFragment)(text =>
                {
                    text.AddContent(0, field.Label);
                    text.AddContent(1, field.Value);
                }));
                builder.CloseComponent();
            }
        }

        private void RenderImages(RenderTreeBuilder builder)
        {
            // One fixed 300 by 300 image is rendered per URL in list order; an empty list leaves
            // the column empty.
            foreach (string i in housing.ImageUrls)
            {
                builder.OpenComponent<MudImage>(0);
                builder.AddAttribute(1, "ObjectFit", ObjectFit.Contain);
                builder.AddAttribute(2, "Src", i);
                builder.AddAttribute(3, "Alt", "");
                builder.AddAttribute(4, "Elevation", 25);
                builder.AddAttribute(5, "Class", "rounded-lg");
                builder.AddAttribute(6, "Width", 300);
                builder.AddAttribute(7, "Height", 300);
                builder.CloseComponent();
            }
        }
    }
}
