/*
 * A Blazor page routed at /cooler that lists coolers in a MudBlazor table. Its markup is built by
 * hand with a RenderTreeBuilder instead of Razor. OnInitializedAsync loads the list from the API
 * into Elements, and BuildRenderTree hands that list to MudTable together with the toolbar,
 * header, row and filter delegates. Clicking a data cell opens a details dialog. The row buttons
 * either navigate to the edit page or confirm and then delete. The search text and the selected
 * row live in fields that the child components' callbacks write and later renders read back.
 */
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.CoolerDTOs;
using MudBlazor;
using CYDAREL.Admin.Layout;

namespace CYDAREL.Admin.Pages.CoolerPages
{
    [Route("/cooler")]
    public class Cooler : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }
        [Inject]
        private IDialogService DialogService { get; set; }
        [Inject]
        private NavigationManager navigate { get; set; }
        [Inject]
        private HttpClient httpClient { get; set; }

        /// <summary>
        /// Empty means no filtering. The toolbar's text field writes it and FilterFunc1 reads it
        /// whenever the table applies its filter.
        /// </summary>
        private string searchString1 = "";
        /// <summary>
        /// Null until a row is picked. It is written only by the table's SelectedItemChanged and
        /// passed back as SelectedItem, so the highlight survives re-renders.
        /// </summary>
        private CoolerDTO selectedItem1;
        /// <summary>
        /// Starts empty so the table can render zero rows before the fetch finishes. A successful
        /// load replaces it, and a delete removes entries from it in place.
        /// </summary>
        private List<CoolerDTO> Elements = new List<CoolerDTO>();

        /// <summary>
        /// The sequence numbers are fixed literals per call site, so Blazor's diff can match frames
        /// between renders. Renumbering them on the fly would defeat that matching.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<CoolerDTO>>(0);
            builder.AddAttribute(1, "Items", Elements);
            builder.AddAttribute(2, "Dense", true);
            builder.AddAttribute(3, "Hover", true);
            builder.AddAttribute(4, "Bordered", true);
            builder.AddAttribute(5, "Striped", true);
            // MudTable calls this for each item. It reads searchString1 at call time, so a new
            // search takes effect on the next render without rebuilding the list.
            builder.AddAttribute(6, "Filter", new Func<CoolerDTO, bool>(FilterFunc1));
            builder.AddAttribute(7, "SelectedItem", selectedItem1);
            // Creating the callback with this as receiver makes Blazor re-render this component
            // after the assignment, which completes the two-way binding.
            builder.AddAttribute(8, "SelectedItemChanged", EventCallback.Factory.Create<CoolerDTO>(this, value => selectedItem1 = value));
            builder.AddAttribute(9, "ToolBarContent", (RenderFragment)BuildToolBar);
            builder.AddAttribute(10, "HeaderContent", (RenderFragment)BuildHeader);
            // MudTable invokes the template once per row to display and supplies that row's DTO as
            // context.
            builder.AddAttribute(11, "RowTemplate", (RenderFragment<CoolerDTO>)(context => rowBuilder => BuildRow(rowBuilder, context)));
            builder.AddAttribute(12, "PagerContent", (RenderFragment)(pagerBuilder =>
            {
                pagerBuilder.OpenComponent<MudTablePager>(0);
                pagerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h6);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, "Cooler")));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(3);
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(4);
            builder.AddAttribute(5, "Placeholder", "Search");
            builder.AddAttribute(6, "Adornment", Adornment.Start);
            builder.AddAttribute(7, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddAttribute(8, "IconSize", Size.Medium);
            builder.AddAttribute(9, "Class", "mt-0");
            builder.AddAttribute(10, "Value", searchString1);
            builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchString1 = value));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(12);
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(13);
            builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPage));
            builder.AddAttribute(15, "StartIcon", Icons.Material.Filled.Add);
            builder.AddAttribute(16, "Variant", Variant.Filled);
            builder.AddAttribute(17, "Color", Color.Success);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Create")));
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            // The five titles must stay in the same order as the five cells BuildRow emits.
            foreach (var title in new[] { "id", "Name", "Brand name", "Price", "Action" })
            {
                builder.OpenComponent<MudTh>(0);
                builder.AddAttribute(1, "ChildContent", (RenderFragment)(headerBuilder => headerBuilder.AddContent(0, title)));
                builder.CloseComponent();
            }
        }

        /// <summary>
        /// Each AddViewCell call wraps its cell in a region, so the helper can reuse sequences 0 to
        /// 3 internally. The outer sequences here are 0 to 3 for the regions and 4 for the action
        /// cell.
        /// </summary>
        private void BuildRow(RenderTreeBuilder builder, CoolerDTO context)
        {
            AddViewCell(builder, 0, context, "id", context.ID);
            AddViewCell(builder, 1, context, "Name", context.Name);
            AddViewCell(builder, 2, context, "Brand name", context.BrandName);
            AddViewCell(builder, 3, context, "Price", context.Price);

            builder.OpenComponent<MudTd>(4);
            builder.AddAttribute(5, "DataLabel", "Action");
            builder.AddAttribute(6, "style", "display: flex; justify-content:center; gap: 10px");
            builder.AddAttribute(7, "ChildContent", (RenderFragment)(actionBuilder =>
            {
                actionBuilder.OpenComponent<MudIconButton>(0);
                // The lambda captures this row's context, so each button acts on its own row's ID.
                actionBuilder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenEditPage(context.ID)));
                actionBuilder.AddAttribute(2, "Icon", Icons.Material.Filled.Edit);
                actionBuilder.AddAttribute(3, "Variant", Variant.Outlined);
                actionBuilder.AddAttribute(4, "Color", Color.Primary);
                actionBuilder.AddAttribute(5, "Size", Size.Medium);
                actionBuilder.CloseComponent();

                actionBuilder.OpenComponent<MudIconButton>(6);
                actionBuilder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(context.ID)));
                actionBuilder.AddAttribute(8, "Icon", Icons.Material.Filled.Delete);
                actionBuilder.AddAttribute(9, "Variant", Variant.Outlined);
                actionBuilder.AddAttribute(10, "Color", Color.Error);
                actionBuilder.AddAttribute(11, "Size", Size.Medium);
                actionBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// The value is boxed as object and rendered in its string form by AddContent. A click
        /// anywhere in the cell opens the details dialog for the row's ID.
        /// </summary>
        private void AddViewCell(RenderTreeBuilder builder, int sequence, CoolerDTO context, string label, object value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.ID)));
            builder.AddAttribute(2, "DataLabel", label);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        /// <summary>
        /// Runs once when the component is first initialized. If the status is not a success,
        /// Elements stays the empty list and no message is shown.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync("https://localhost:7010/api/Cooler");
            if (response.IsSuccessStatusCode)
            {
                Elements = await response.Content.ReadFromJsonAsync<List<CoolerDTO>>();
            }

        }
        /// <summary>
        /// The relative path resolves against the app's base URI. For example, id 5 navigates to
        /// Cooler/edit/5.
        /// </summary>
        private void OpenEditPage(int id)
        {
            navigate.NavigateTo($"Cooler/edit/{id}");
        }
        /// <summary>
        /// View receives the ID as a string through its Id parameter. The dialog is full width up
        /// to the small maximum and has a close button. Its result is not awaited.
        /// </summary>
        private void OpenView(int id)
        {
            var parameters = new DialogParameters<View>();
            parameters.Add(x => x.Id, id.ToString());
            var options = new DialogOptions()
            {
                CloseButton = true,
                MaxWidth = MaxWidth.Small,
                FullWidth = true
            };
            DialogService.Show<View>("Cooler details", parameters, options);
        }
        /// <summary>
        /// async void lets this run from a click handler, but any exception after an await is not
        /// returned to a caller, so a failed DeleteAsync is caught and reported here.
        /// </summary>
        private async void Delete(int id)
        {
            var options = new DialogOptions() { BackgroundClass = "body" };
            // YesNo is shown without parameters. Awaiting Result suspends here until the user
            // answers, and Canceled is true when they dismiss or decline.
            var dialog = DialogService.Show<YesNo>("Delete", options);
            var result = await dialog.Result;
            if (!result.Canceled)
            {
                HttpResponseMessage response;
                try
                {
                    // The ID is appended to the path. For example, id 7 becomes .../api/Cooler/7.
                    response = await httpClient.DeleteAsync("https://localhost:7010/api/Cooler/" + id);
                }
                catch (Exception)
                {
                    Snackbar.Add("Something went wrong!", Severity.Error);
                    return;
                }
                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Cooler deleted successfully!", Severity.Success);
                    // Removing the row locally avoids a refetch. StateHasChanged is needed because
                    // the click's EventCallback only re-renders after Delete's synchronous part,
                    // which ends at the first await.
                    Elements.RemoveAll(x => x.ID == id);
                    StateHasChanged();
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    Snackbar.Add("Cooler not found!", Severity.Error);
                    Elements.RemoveAll(x => x.ID == id);
                    StateHasChanged();
                    // A 404 means the entry is already gone, so its row is dropped as well;
                    // navigating to this same route does not reload the list.
                    navigate.NavigateTo("/Cooler");
                }
                else
                {
                    Snackbar.Add("Something went wrong!", Severity.Error);
                }
            }
        }
        /// <summary>
        /// Adapts FilterFunc to the one-argument delegate MudTable expects by supplying the current
        /// search text.
        /// </summary>
        private bool FilterFunc1(CoolerDTO element) => FilterFunc(element, searchString1);

        /// <summary>
        /// Matches on a case-insensitive substring of BrandName or Name only, so ID and Price are
        /// never searched. For example, "ice" matches a Name of "IceCool". Null or whitespace-only
        /// text lets every row through.
        /// </summary>
        private bool FilterFunc(CoolerDTO element, string searchString)
        {
            if (string.IsNullOrWhiteSpace(searchString))
                return true;

            if (element.BrandName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;
            if (element.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
                return true;

            return false;
        }

        private void AddPage()
        {
            // A relative path, resolved against the base URI like the edit navigation.
            navigate.NavigateTo("cooler/add");
        }
    }
}
