/*
 * Renders an edit form for one housing, built in code from MudBlazor components, and saves it back
 * to the housings API. The route supplies Id, and OnInitializedAsync fetches that housing and
 * copies it into the housing field. Every text field and the fans switch read from that field and
 * write to it through their ValueChanged callbacks. BuildRenderTree nests BuildCard, which nests
 * BuildCardContent and BuildCardActions, and AddTextField emits each input. Save sends the current
 * housing with PUT, and Cancel, a successful save and a not-found save all navigate to /housings.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Newtonsoft.Json;
using CYDAREL.Admin.Models.HousingDTOs;

namespace CYDAREL.Admin.Pages.HosingPages
{
    [Route("/housings/edit/{Id}")]
    public class Edit : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private HttpClient httpClient { get; set; }
        [Inject] private NavigationManager navigation { get; set; }

        /// <summary>
        /// Bound from the {Id} route segment and appended unchanged to the GET URL. Save does not
        /// use it and relies on housing.Id instead.
        /// </summary>
        [Parameter] public string Id { get; set; }
        /// <summary>
        /// Starts as an empty object so the first render, which can happen before the GET
        /// completes, has values to bind. OnInitializedAsync then replaces it.
        /// </summary>
        UpdateHousingDto housing = new UpdateHousingDto();

        /// <summary>
        /// Centers the card by placing it in an 8-wide item between two empty 2-wide items, so the
        /// three fill the grid's 12 columns (2 + 8 + 2).
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            // Sequence numbers are fixed literals so Blazor's diff can match frames across
            // renders. Each child-content fragment numbers the frames it emits, which is why the
            // numbers restart at 0 here.
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddComponentParameter(1, "xs", 2);
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(2);
                grid.AddComponentParameter(3, "xs", 8);
                grid.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildCard);
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(5);
                grid.AddComponentParameter(6, "xs", 2);
                grid.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildCard(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudCard>(0);
            builder.AddComponentParameter(1, "Class", "mt-4");
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(card =>
            {
                card.OpenComponent<MudCardHeader>(0);
                card.AddComponentParameter(1, "Class", "d-flex justify-center");
                card.AddComponentParameter(2, "ChildContent", (RenderFragment)(header =>
                {
                    header.AddMarkupContent(0, "<h3>Edit this Housing</h3>");
                }));
                card.CloseComponent();

                card.OpenComponent<MudCardContent>(3);
                card.AddComponentParameter(4, "ChildContent", (RenderFragment)BuildCardContent);
                card.CloseComponent();

                card.OpenComponent<MudCardActions>(5);
                card.AddComponentParameter(6, "Class", "d-flex justify-center");
                card.AddComponentParameter(7, "ChildContent", (RenderFragment)BuildCardActions);
                card.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Lays the fields out in two 6-wide columns, then appends a five-line Description field
        /// below the grid at the outer level.
        /// </summary>
        private void BuildCardContent(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudGrid>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(grid =>
            {
                grid.OpenComponent<MudItem>(0);
                grid.AddComponentParameter(1, "xs", 6);
                grid.AddComponentParameter(2, "ChildContent", (RenderFragment)(column =>
                {
                    // Each AddTextField call needs its own sequence number because that number
                    // becomes the number of a region. The frames inside the region reuse 0 to 7
                    // without clashing with the next call.
                    AddTextField(column, 0, "Name", housing.Name, value => housing.Name = value);
                    AddTextField(column, 1, "Brand name", housing.BrandName, value => housing.BrandName = value);
                    AddTextField(column, 2, "Price", housing.Price, value => housing.Price = value);
                    AddTextField(column, 3, "Motherboard form factor", housing.Motherboard_form_factor, value => housing.Motherboard_form_factor = value);
                    AddTextField(column, 4, "Size", housing.Size, value => housing.Size = value);
                    AddTextField(column, 5, "Maximum cooler height", housing.Maximum_cooler_height, value => housing.Maximum_cooler_height = value);
                    AddTextField(column, 6, "Maximum video card length", housing.Maximum_video_card_length, value => housing.Maximum_video_card_length = value);
                }));
                grid.CloseComponent();

                grid.OpenComponent<MudItem>(3);
                grid.AddComponentParameter(4, "xs", 6);
                grid.AddComponentParameter(5, "ChildContent", (RenderFragment)(column =>
                {
                    AddTextField(column, 0, "Dimensions", housing.Dimensions, value => housing.Dimensions = value);
                    AddTextField(column, 1, "Connectors on th front panel", housing.Connectors_on_the_front_panel, value => housing.Connectors_on_the_front_panel = value);
                    AddTextField(column, 2, "Spaces for additional coolers", housing.Spaces_for_additional_coolers, value => housing.Spaces_for_additional_coolers = value);
                    AddTextField(column, 3, "Possibility of installing liquid cooling", housing.Possibility_of_installing_liquid_cooling, value => housing.Possibility_of_installing_liquid_cooling = value);
                    AddTextField(column, 4, "Case color", housing.Case_color, value => housing.Case_color = value);

                    column.OpenComponent<MudItem>(5);
                    column.AddComponentParameter(6, "Class", "d-flex");
                    column.AddComponentParameter(7, "ChildContent", (RenderFragment)(item =>
                    {
                        item.OpenComponent<MudSwitch<bool>>(0);
                        // The icon and colour are picked from Built_in_fans when the fragment
                        // runs: true gives a green check and false a red cross. They change only
                        // on the re-render that follows the ValueChanged callback.
                        item.AddComponentParameter(1, "ThumbIcon", housing.Built_in_fans ? Icons.Material.Filled.Check : Icons.Material.Filled.Close);
                        item.AddComponentParameter(2, "ThumbIconColor", housing.Built_in_fans ? Color.Success : Color.Error);
                        item.AddComponentParameter(3, "Value", housing.Built_in_fans);
                        item.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<bool>(this, value => housing.Built_in_fans = value));
                        item.AddComponentParameter(5, "ChildContent", (RenderFragment)(label =>
                        {
                            label.AddContent(0, "Built in fans");
                        }));
                        item.CloseComponent();
                    }));
                    column.CloseComponent();
                }));
                grid.CloseComponent();
            }));
            builder.CloseComponent();

            // Sequence 2 follows the grid's 0 and 1 in this builder, so the Description region
            // stays in order after the grid. Passing 5 for lines makes it a multi-line field.
            AddTextField(builder, 2, "Description", housing.Description, value => housing.Description = value, 5);
        }

        /// <summary>
        /// Both buttons use callbacks bound to this component, so a click triggers a re-render once
        /// the handler returns. For the async void Save, that happens at its first await, before
        /// the response arrives.
        /// </summary>
        private void BuildCardActions(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudButton>(0);
            builder.AddComponentParameter(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
            builder.AddComponentParameter(2, "Variant", Variant.Filled);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(0, "Cancel");
            }));
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(4);
            builder.AddComponentParameter(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, Save));
            builder.AddComponentParameter(6, "Class", "ms-2");
            builder.AddComponentParameter(7, "Variant", Variant.Filled);
            builder.AddComponentParameter(8, "Color", Color.Primary);
            builder.AddComponentParameter(9, "ChildContent", (RenderFragment)(button =>
            {
                button.AddContent(0, "Save");
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits one MudTextField&lt;T&gt; inside a region opened at the caller's sequence number.
        /// The fixed numbers 0 to 7 below are therefore scoped to that region, and the helper can
        /// be called many times in one fragment. Lines is added only when lines is above 0: the
        /// default of 0 gives a single-line field, while Description passes 5.
        /// </summary>
        private void AddTextField<T>(RenderTreeBuilder builder, int sequence, string label, T value, Action<T> setValue, int lines = 0)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTextField<T>>(0);
            if (lines > 0)
            {
                builder.AddComponentParameter(1, "Lines", lines);
            }
            builder.AddComponentParameter(2, "Label", label);
            builder.AddComponentParameter(3, "Variant", Variant.Outlined);
            builder.AddComponentParameter(4, "Margin", Margin.Dense);
            builder.AddComponentParameter(5, "Class", "mt-4");
            builder.AddComponentParameter(6, "Value", value);
            // The callback receives the field's converted value and hands it to setValue, which
            // stores it in housing. The new value reaches the input on the next render.
            builder.AddComponentParameter(7, "ValueChanged", EventCallback.Factory.Create<T>(this, setValue));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Blazor renders once the first await yields, so the form first shows the empty housing
        /// and fills in after this method finishes. A non-success status leaves housing empty with
        /// no notice, and an exception from GetAsync propagates out of this method.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync("https://localhost:7010/api/housings/" + Id);
            if (response.IsSuccessStatusCode)
            {
                var housingTemp = await response.Content.ReadFromJsonAsync<HousingDto>();
                // A fresh UpdateHousingDto is filled property by property from the fetched
                // HousingDto. This includes Id, which Save later sends inside the body.
                housing = new();
                housing.Id = housingTemp.Id;
                housing.Name = housingTemp.Name;
                housing.Price = housingTemp.Price;
                housing.Description = housingTemp.Description;
                housing.BrandName = housingTemp.BrandName;
                housing.Motherboard_form_factor = housingTemp.Motherboard_form_factor;
                housing.Size = housingTemp.Size;
                housing.Maximum_cooler_height = housingTemp.Maximum_cooler_height;
                housing.Maximum_video_card_length = housingTemp.Maximum_video_card_length;
                housing.Dimensions = housingTemp.Dimensions;
                housing.Built_in_fans = housingTemp.Built_in_fans;
                housing.Spaces_for_additional_coolers = housingTemp.Spaces_for_additional_coolers;
                housing.Possibility_of_installing_liquid_cooling = housingTemp.Possibility_of_installing_liquid_cooling;
                housing.Connectors_on_the_front_panel = housingTemp.Connectors_on_the_front_panel;
                housing.Case_color = housingTemp.Case_color;
                housing.ImageUrls = housingTemp.ImageUrls;
            }
        }

        private void Cancel()
        {
            navigation.NavigateTo("/housings");
        }

        /// <summary>
        /// Sends the whole housing object to the collection URL with PUT. The target record is
        /// identified only by the Id copied in OnInitializedAsync, so if the load did not succeed,
        /// that Id is the one a new UpdateHousingDto starts with.
        /// </summary>
        private async void Save()
        {
            var json = JsonConvert.SerializeObject(housing);
            var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                // Only the request is inside the try. A thrown error, such as a failed connection,
                // ends Save after the error notice and skips the status checks.
                response = await httpClient.PutAsync("https://localhost:7010/api/housings", content);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }
            // Every branch shows a notification. Success and not-found return to the list; after
            // another failure the edits stay for another try.
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("Housing updated successfully!", Severity.Success);
                Cancel();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                Snackbar.Add("Housing not found. Please try again!", Severity.Warning);
                Cancel();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                Snackbar.Add("Informations isn't valid", Severity.Warning);
            }
            else
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
            }
        }
    }
}
