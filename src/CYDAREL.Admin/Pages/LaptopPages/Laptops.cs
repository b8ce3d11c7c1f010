/*
 * Shows laptops loaded from a web API in a MudBlazor table that is built in code with
 * RenderTreeBuilder instead of Razor markup. OnInitializedAsync fills Elements once.
 * BuildRenderTree hands Elements, the filter and the selection to MudTable, and MudTable renders
 * BuildToolBar, BuildHeader, BuildRow and BuildPager as its fragments. The search box writes
 * searchString1, which FilterFunc1 reads whenever the table filters. Clicking a row opens the View
 * dialog, Edit navigates to the edit page, and Delete asks for confirmation, calls the API and
 * removes the row from Elements.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using CYDAREL.Admin.Layout;
using CYDAREL.Admin.Models.LaptopDTOs;

namespace CYDAREL.Admin.Pages.LaptopPages
{
    [Route("/laptops")]
    public class Laptops : ComponentBase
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
        /// Shared between the toolbar's search field and FilterFunc1; while it is empty or blank,
        /// every row passes the filter.
        /// </summary>
        private string searchString1 = "";
        private LaptopDto selectedItem1;
        /// <summary>
        /// Starts empty, so the table renders with no rows until the load finishes. A successful
        /// load replaces it, and Delete removes entries from it in place.
        /// </summary>
        private List<LaptopDto> Elements = new();

        /// <summary>
        /// Sequence numbers are fixed per call site so the renderer can match attributes between
        /// renders; each fragment attribute is a method group that MudTable invokes itself.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<LaptopDto>>(0);
            builder.AddAttribute(1, "Items", Elements);
            builder.AddAttribute(2, "Dense", true);
            builder.AddAttribute(3, "Hover", true);
            builder.AddAttribute(4, "Bordered", true);
            builder.AddAttribute(5, "Striped", true);
            builder.AddAttribute(6, "Filter", new Func<LaptopDto, bool>(FilterFunc1));
            builder.AddAttribute(7, "SelectedItem", selectedItem1);
            // The callback is created with this as receiver, so after it stores the new selection
            // the page re-renders and passes the updated SelectedItem back to the table.
            builder.AddAttribute(8, "SelectedItemChanged", EventCallback.Factory.Create<LaptopDto>(this, i => { selectedItem1 = i; }));
            builder.AddAttribute(9, "ToolBarContent", (RenderFragment)BuildToolBar);
            builder.AddAttribute(10, "HeaderContent", (RenderFragment)BuildHeader);
            builder.AddAttribute(11, "RowTemplate", (RenderFragment<LaptopDto>)BuildRow);
            builder.AddAttribute(12, "PagerContent", (RenderFragment)BuildPager);
            builder.CloseComponent();
        }

        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h6);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Laptops")));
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
            // Storing the typed text triggers a re-render through the callback's receiver, and the
            // table then re-filters with the new searchString1.
            builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { searchString1 = value; }));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(12);
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(13);
            builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPage));
            builder.AddAttribute(15, "StartIcon", Icons.Material.Outlined.Add);
            builder.AddAttribute(16, "Variant", Variant.Outlined);
            builder.AddAttribute(17, "Color", Color.Success);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(b => b.AddContent(0, "Create")));
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            // Bases are spaced by 10 because AddHeaderCell uses sequence and sequence + 1; for
            // example, base 10 gives MudTh at 10 and ChildContent at 11.
            AddHeaderCell(builder, 0, "id");
            AddHeaderCell(builder, 10, "Name");
            AddHeaderCell(builder, 20, "Brand name");
            AddHeaderCell(builder, 30, "Price");
            AddHeaderCell(builder, 40, "Action");
        }

        private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string title)
        {
            builder.OpenComponent<MudTh>(sequence);
            // The inner fragment has its own builder, so its sequence 0 does not clash with the
            // outer numbers.
            builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(b => b.AddContent(0, title)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Returns a fragment per row; the captured context ties every cell and button in the row
        /// to that laptop's Id.
        /// </summary>
        private RenderFragment BuildRow(LaptopDto context) => builder =>
        {
            // AddCell consumes sequence to sequence + 3, so bases 0, 10, 20 and 30 use 0–3, 10–13,
            // 20–23 and 30–33, and the action cell starts clear at 40.
            AddCell(builder, 0, context, "id", context.Id);
            AddCell(builder, 10, context, "Name", context.Name);
            AddCell(builder, 20, context, "Brand name", context.BrandName);
            AddCell(builder, 30, context, "Price", context.Price);

            builder.OpenComponent<MudTd>(40);
            // The action cell also opens the details dialog on click; pressing Edit or Delete does
            // not, because MudBlazor's buttons stop the click from reaching the cell.
            builder.AddAttribute(41, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.Id)));
            builder.AddAttribute(42, "DataLabel", "Action");
            builder.AddAttribute(43, "style", "display: flex; justify-content:center; gap: 10px");
            builder.AddAttribute(44, "ChildContent", (RenderFragment)(actions =>
            {
                actions.OpenComponent<MudIconButton>(0);
                actions.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenEditPage(context.Id)));
                actions.AddAttribute(2, "Icon", Icons.Material.Filled.Edit);
                actions.AddAttribute(3, "Variant", Variant.Filled);
                actions.AddAttribute(4, "Color", Color.Primary);
                actions.AddAttribute(5, "Size", Size.Medium);
                actions.CloseComponent();

                actions.OpenComponent<MudIconButton>(6);
                actions.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(context.Id)));
                actions.AddAttribute(8, "Icon", Icons.Material.Filled.Delete);
                actions.AddAttribute(9, "Variant", Variant.Filled);
                actions.AddAttribute(10, "Color", Color.Error);
                actions.AddAttribute(11, "Size", Size.Medium);
                actions.CloseComponent();
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// Each data cell opens the details dialog for its row on click. The value is passed as
        /// object and rendered through AddContent, so an int Id or a Price shows as its string
        /// form.
        /// </summary>
        private void AddCell(RenderTreeBuilder builder, int sequence, LaptopDto context, string label, object value)
        {
            builder.OpenComponent<MudTd>(sequence);
            builder.AddAttribute(sequence + 1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.Id)));
            builder.AddAttribute(sequence + 2, "DataLabel", label);
            builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(b => b.AddContent(0, value)));
            builder.CloseComponent();
        }

        private static void BuildPager(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTablePager>(0);
            builder.CloseComponent();
        }

        /// <summary>
        /// Runs one GET when the page initializes; if the status is not a success code, Elements
        /// stays empty and no message is shown.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync("https://localhost:7010/api/laptops");
            if (response.IsSuccessStatusCode){
                Elements = await response.Content.ReadFromJsonAsync<List<LaptopDto>>();
            }
        }

        /// <summary>
        /// Adapts FilterFunc to the single-argument predicate MudTable expects, reading the current
        /// search text on each call.
        /// </summary>
        private bool FilterFunc1(LaptopDto element) => FilterFunc(element, searchString1);

        /// <summary>
        /// Blank search passes everything; otherwise the row matches on a case-insensitive
        /// substring of BrandName, then Name. For example, "LEN" matches brand "Lenovo". Id and
        /// Price are never searched.
        /// </summary>
        private bool FilterFunc(LaptopDto element, string searchString)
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
            // The relative path is resolved against the app's base URI.
            navigate.NavigateTo("laptops/add");
        }

        private void OpenView(int id)
        {
            var parameters = new DialogParameters<View>();
            // View takes its Id as a string, so the int is converted here.
            parameters.Add(x => x.Id, id.ToString());
            var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.ExtraLarge, FullWidth = true };
            // The dialog is shown without awaiting its result, so closing it changes nothing on
            // this page.
            DialogService.Show<View>("Laptop details", parameters, options);
        }

        private void OpenEditPage(int id)
        {
            navigate.NavigateTo($"laptops/edit/{id}");
        }

        /// <summary>
        /// async void so it can be an EventCallback target without returning a Task; an exception
        /// after the first await is not returned to any caller, so a failed DeleteAsync is caught
        /// and reported here.
        /// </summary>
        private async void Delete(int id)
        {
            var options = new DialogOptions { BackgroundClass = "body" };
            // The confirmation dialog gets no parameters; awaiting its Result suspends Delete
            // until the user answers.
            var dialog = DialogService.Show<YesNo>("Delete", options);
            var result = await dialog.Result;

            // A cancelled dialog ends the method with no request sent.
            if (!result.Canceled)
            {
                HttpResponseMessage response;
                try
                {
                    // The id is appended to the collection path; for example, id 42 gives
                    // .../api/laptops/42.
                    response = await httpClient.DeleteAsync("https://localhost:7010/api/laptops/" + id.ToString());
                }
                catch (Exception)
                {
                    Snackbar.Add("Some problem with the server", Severity.Error);
                    return;
                }
                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Laptop successfully deleted!", Severity.Success);
                    // Because an async void target completes for the EventCallback before this
                    // point, the automatic re-render has already happened, so StateHasChanged is
                    // needed to show the removed row.
                    Elements.RemoveAll(i => i.Id == id);
                    StateHasChanged();
                }
                else if(response.StatusCode==System.Net.HttpStatusCode.NotFound)
                {
                    Snackbar.Add("Laptop not found!", Severity.Warning);
                    Elements.RemoveAll(i => i.Id == id);
                    StateHasChanged();
                    // On 404 the stale row is dropped here, because navigating to the current route
                    // does not reload the list; on other failures the list is left as it is.
                    navigate.NavigateTo("/laptops");
                }
                else
                {
                    // The list is kept unchanged, since the delete may not have taken effect.
                    Snackbar.Add("Some problem with the server", Severity.Error);
                    navigate.NavigateTo("/laptops");
                }
            }
        }
    }
}
