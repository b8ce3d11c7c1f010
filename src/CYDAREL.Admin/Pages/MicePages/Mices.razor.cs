/*
 * Lists MiceDto records fetched from an HTTP API in a MudBlazor table with search, paging and
 * per-row view, edit and delete actions, building its render tree by hand instead of with Razor
 * markup. BuildRenderTree configures the table and passes it fragments made by BuildToolBar,
 * BuildHeader and BuildRow. OnInitializedAsync fills Elements once, and the table filters those
 * rows through FilterFunc1 using the search text that the toolbar field writes into searchString1.
 * Clicking a data cell opens a View dialog, and the create and edit buttons navigate to other
 * routes. Delete asks for confirmation in a YesNo dialog, calls the API, then prunes Elements and
 * re-renders.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Net;
using System.Net.Http.Json;
using CYDAREL.Admin.Layout;
using CYDAREL.Admin.Models.MiceDTOs;

namespace CYDAREL.Admin.Pages.MicePages
{
    [Route("/mices")]
    public class Mices : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private IDialogService DialogService { get; set; }

        [Inject]
        NavigationManager navigate { get; set; }

        [Inject]
        HttpClient httpClient { get; set; }

        /// <summary>
        /// Two-way bound to the toolbar search field through Value and ValueChanged, and read by
        /// FilterFunc1 each time the table filters its rows.
        /// </summary>
        private string searchString1 = "";

        /// <summary>
        /// Starts empty, so the table renders with no rows until the fetch completes or if the
        /// fetch fails. Delete removes entries from it in place.
        /// </summary>
        private List<MiceDto> Elements = new List<MiceDto>();

        /// <summary>
        /// Kept in sync with the table's selection through the SelectedItemChanged callback.
        /// </summary>
        private MiceDto selectedItem1 = null;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<MiceDto>>(0);
            builder.AddComponentParameter(1, "Items", Elements);
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddComponentParameter(3, "Hover", true);
            builder.AddComponentParameter(4, "Bordered", true);
            builder.AddComponentParameter(5, "Striped", true);
            // The delegate reads searchString1 when the table calls it, not when it is created, so
            // typing in the search field changes the rows shown on the next render.
            builder.AddComponentParameter(6, "Filter", new Func<MiceDto, bool>(FilterFunc1));
            builder.AddComponentParameter(7, "SelectedItem", selectedItem1);
            builder.AddComponentParameter(8, "SelectedItemChanged",
                EventCallback.Factory.Create<MiceDto>(this, (MiceDto value) => { selectedItem1 = value; }));
            // A method group cast to RenderFragment works because BuildToolBar already has the
            // RenderFragment signature of taking a RenderTreeBuilder.
            builder.AddComponentParameter(9, "ToolBarContent", (RenderFragment)BuildToolBar);
            builder.AddComponentParameter(10, "HeaderContent", (RenderFragment)BuildHeader);
            // The table invokes this template once per visible item, and each invocation yields a
            // fragment that writes that item's cells into the row builder.
            builder.AddComponentParameter(11, "RowTemplate", (RenderFragment<MiceDto>)(item => rowBuilder => BuildRow(rowBuilder, item)));
            builder.AddComponentParameter(12, "PagerContent", (RenderFragment)(pagerBuilder =>
            {
                pagerBuilder.OpenComponent<MudTablePager>(0);
                pagerBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", Typo.h6);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, "Mices")));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(3);
            builder.CloseComponent();

            builder.OpenComponent<MudTextField<string>>(4);
            builder.AddComponentParameter(5, "Placeholder", "Search");
            builder.AddComponentParameter(6, "Adornment", Adornment.Start);
            builder.AddComponentParameter(7, "AdornmentIcon", Icons.Material.Filled.Search);
            builder.AddComponentParameter(8, "IconSize", Size.Medium);
            builder.AddComponentParameter(9, "Class", "mt-0");
            builder.AddComponentParameter(10, "Value", searchString1);
            builder.AddComponentParameter(11, "ValueChanged",
                EventCallback.Factory.Create<string>(this, (string value) => { searchString1 = value; }));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(12);
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(13);
            builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPage));
            builder.AddComponentParameter(15, "StartIcon", Icons.Material.Filled.Add);
            builder.AddComponentParameter(16, "Variant", Variant.Outlined);
            builder.AddComponentParameter(17, "Color", Color.Success);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(buttonBuilder => buttonBuilder.AddContent(0, "Create")));
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            AddHeaderCell(builder, 0, "id");
            AddHeaderCell(builder, 1, "Brand name");
            AddHeaderCell(builder, 2, "Name");
            AddHeaderCell(builder, 3, "Price");
            AddHeaderCell(builder, 4, "Action");
        }

        private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string title)
        {
            // The region gives each call its own sequence-number scope, so the fixed numbers 0 to
            // 1 inside can repeat across header cells while the caller's sequence argument keeps
            // them apart for Blazor's diffing.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, title)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void BuildRow(RenderTreeBuilder builder, MiceDto context)
        {
            // Each data cell opens the detail dialog for this row when clicked; the action cell
            // below is built inline because it holds buttons instead of a single value.
            AddRowCell(builder, 0, context, "id", context.Id);
            AddRowCell(builder, 1, context, "Brand name", context.BrandName);
            AddRowCell(builder, 2, context, "Name", context.Name);
            AddRowCell(builder, 3, context, "Price", context.Price);

            builder.OpenComponent<MudTd>(4);
            builder.AddComponentParameter(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.Id)));
            builder.AddComponentParameter(6, "DataLabel", "Action");
            builder.AddComponentParameter(7, "style", "display: flex; justify-content:center; gap: 10px");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(actionBuilder =>
            {
                actionBuilder.OpenComponent<MudIconButton>(0);
                actionBuilder.AddComponentParameter(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenEditPage(context.Id)));
                actionBuilder.AddComponentParameter(2, "Icon", Icons.Material.Filled.Edit);
                actionBuilder.AddComponentParameter(3, "Variant", Variant.Filled);
                actionBuilder.AddComponentParameter(4, "Color", Color.Primary);
                actionBuilder.AddComponentParameter(5, "Size", Size.Medium);
                actionBuilder.CloseComponent();

                actionBuilder.OpenComponent<MudIconButton>(6);
                actionBuilder.AddComponentParameter(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(context.Id)));
                actionBuilder.AddComponentParameter(8, "Icon", Icons.Material.Filled.Delete);
                actionBuilder.AddComponentParameter(9, "Variant", Variant.Filled);
                actionBuilder.AddComponentParameter(10, "Color", Color.Error);
                actionBuilder.AddComponentParameter(11, "Size", Size.Medium);
                actionBuilder.CloseComponent();
            }));
            builder.CloseComponent();
        }

        /// <summary>
        /// Wraps the cell in a region for the same sequence-numbering reason as AddHeaderCell. The
        /// value is boxed as object, so int Id and Price and string names all go through one
        /// AddContent call.
        /// </summary>
        private void AddRowCell(RenderTreeBuilder builder, int sequence, MiceDto context, string label, object value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddComponentParameter(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.Id)));
            builder.AddComponentParameter(2, "DataLabel", label);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(cellBuilder => cellBuilder.AddContent(0, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        protected override async Task OnInitializedAsync()
        {

            // Runs once when the component initializes; the request is not retried, and a
            // non-success status leaves Elements as the empty list.
            HttpResponseMessage response = await httpClient.GetAsync("https://localhost:7010/api/mices");

            if (response.IsSuccessStatusCode)
            {
                Elements = await response.Content.ReadFromJsonAsync<List<MiceDto>>();
            }
        }

        private bool FilterFunc1(MiceDto element) => FilterFunc(element, searchString1);

        /// <summary>
        /// A blank or whitespace search matches every row. Otherwise the match is a
        /// case-insensitive substring test on BrandName, then on Name, so searching "pro" keeps a
        /// row whose Name is "G PRO". Id and Price are not searched.
        /// </summary>
        private bool FilterFunc(MiceDto element, string searchString)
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
            navigate.NavigateTo("mices/add");
        }

        private void OpenView(int id)
        {
            // The View dialog receives the id as a string, so 42 is passed as "42".
            var parameters = new DialogParameters<View>
            {
               {x => x.Id, id.ToString()}
            };

            var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.Medium, FullWidth = true };

            DialogService.Show<View>("Mice details", parameters, options);
        }

        private void OpenEditPage(int id)
        {
            navigate.NavigateTo($"mices/edit/{id}");
        }

        /// <summary>
        /// The work after the dialog await runs outside the click event's own completion, so the
        /// component does not re-render by itself after the list changes. For that reason each
        /// branch that changes Elements calls StateHasChanged.
        /// </summary>
        private async void Delete(int id)
        {
            var options = new DialogOptions { BackgroundClass = "body" };

            var dialog = DialogService.Show<YesNo>("Delete", options);

            // Waits until the user answers the confirmation; a canceled result skips the request,
            // and the list and the server are left untouched.
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                HttpResponseMessage response;
                // Only the request itself is guarded; a thrown exception, such as an unreachable
                // server, shows an error snackbar and returns before the status code is checked.
                try
                {
                    response = await httpClient.DeleteAsync("https://localhost:7010/api/mices/" + id);
                }
                catch (Exception)
                {
                    Snackbar.Add("Some problem with the server", Severity.Error);
                    return;
                }
                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Mice successfully deleted!", Severity.Success);
                    // The row is removed locally instead of refetching the whole list, so other
                    // rows keep their current state and no second request is made.
                    Elements.RemoveAll(i => i.Id == id);
                    StateHasChanged();
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    Snackbar.Add("Mice not found!", Severity.Warning);
                    // A 404 is treated as already deleted, so the row is removed the same way as
                    // after a successful delete.
                    Elements.RemoveAll(i => i.Id == id);
                    StateHasChanged();
                    // On 404 the stale row is dropped; on any other failure the list is left as it
                    // is, and the user is only notified and sent to the list route.
                    navigate.NavigateTo("/mices");
                }
                else
                {
                    // Errors other than 404 leave Elements unchanged, so the row stays visible.
                    Snackbar.Add("Some problem with the server", Severity.Error);
                    navigate.NavigateTo("/mices");
                }


            }
        }
    }
}
