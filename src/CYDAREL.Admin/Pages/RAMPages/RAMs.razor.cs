/*
 * Lists RAM records fetched from the API in a MudBlazor table that BuildRenderTree builds by hand,
 * with search, create, view, edit and delete actions. OnInitializedAsync fills Elements once. The
 * table then reads Elements and asks FilterFunc1 about each row, which checks the current
 * searchString1 set by the toolbar's search field. Clicking a data cell opens the View dialog,
 * while the edit button and Create navigate to other pages. The delete button runs Delete, which
 * asks for confirmation through the YesNo dialog, calls the API and then removes the row from
 * Elements.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Net.Http.Json;
using CYDAREL.Admin.Layout;
using CYDAREL.Admin.Models.RAMDTOs;

namespace CYDAREL.Admin.Pages.RAMPages
{

    [Route("/rams")]
    public class RAMs : ComponentBase
    {
        [Inject]
        ISnackbar Snackbar { get; set; }
        [Inject]
        IDialogService DialogService { get; set; }

        [Inject] private NavigationManager navigate { get; set; }
        [Inject]
        private HttpClient httpClient { get; set; }

        /// <summary>
        /// Bound to the toolbar search field; when it is empty or whitespace, every row passes the
        /// filter.
        /// </summary>
        private string searchString1 = "";
        /// <summary>
        /// Kept in step with the table's selected row through the SelectedItemChanged callback
        /// below.
        /// </summary>
        private RAMDto selectedItem1 = null;
        /// <summary>
        /// Starts empty so the table can render before the GET completes, and it stays empty if
        /// that request fails.
        /// </summary>
        private List<RAMDto> Elements = new List<RAMDto>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTable<RAMDto>>(0);
            builder.AddAttribute(1, "Items", Elements);
            builder.AddAttribute(2, "Dense", true);
            builder.AddAttribute(3, "Hover", true);
            builder.AddAttribute(4, "Bordered", true);
            builder.AddAttribute(5, "Striped", true);
            // The delegate reads searchString1 each time it is called. Once the search field
            // updates that field and this component re-renders, the table applies the new text
            // without a new delegate.
            builder.AddAttribute(6, "Filter", new Func<RAMDto, bool>(FilterFunc1));
            builder.AddAttribute(7, "SelectedItem", selectedItem1);
            builder.AddAttribute(8, "SelectedItemChanged", EventCallback.Factory.Create<RAMDto>(this, value => { selectedItem1 = value; }));
            builder.AddAttribute(9, "ToolBarContent", (RenderFragment)BuildToolBar);
            builder.AddAttribute(10, "HeaderContent", (RenderFragment)BuildHeader);
            // Given a row item, this returns a fragment that BuildRow fills with that item's
            // cells.
            builder.AddAttribute(11, "RowTemplate", (RenderFragment<RAMDto>)(context => rowBuilder => BuildRow(rowBuilder, context)));
            builder.AddAttribute(12, "PagerContent", (RenderFragment)(pager =>
            {
                pager.OpenComponent<MudTablePager>(0);
                pager.CloseComponent();
            }));
            builder.CloseComponent();
        }

        private void BuildToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddAttribute(1, "Typo", Typo.h6);
            builder.AddAttribute(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, "RAMs")));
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
            builder.AddAttribute(11, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { searchString1 = value; }));
            builder.CloseComponent();
            builder.OpenComponent<MudSpacer>(12);
            builder.CloseComponent();
            builder.OpenComponent<MudButton>(13);
            builder.AddAttribute(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPage));
            builder.AddAttribute(15, "StartIcon", Icons.Material.Filled.Add);
            builder.AddAttribute(16, "Variant", Variant.Outlined);
            builder.AddAttribute(17, "Color", Color.Success);
            builder.AddAttribute(18, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Create")));
            builder.CloseComponent();
        }

        private void BuildHeader(RenderTreeBuilder builder)
        {
            // Headers come in the same order as the cells BuildRow emits; keep the two lists
            // aligned when adding a column.
            AddHeader(builder, 0, "id");
            AddHeader(builder, 1, "Brand name");
            AddHeader(builder, 2, "Name");
            AddHeader(builder, 3, "Price");
            AddHeader(builder, 4, "Action");
        }

        private static void AddHeader(RenderTreeBuilder builder, int sequence, string text)
        {
            // The region gives each call its own sequence-number scope, so the inner 0 and 1 can
            // repeat across headers while the outer sequence keeps each header distinct for
            // diffing.
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTh>(0);
            builder.AddAttribute(1, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        private void BuildRow(RenderTreeBuilder builder, RAMDto context)
        {
            // Each cell captures its row's item, so a click opens details for that row. The value
            // is passed as object and rendered with AddContent, so Price shows as its ToString
            // text.
            AddCell(builder, 0, context, "id", context.Id);
            AddCell(builder, 1, context, "Brand name", context.BrandName);
            AddCell(builder, 2, context, "Name", context.Name);
            AddCell(builder, 3, context, "Price", context.Price);

            // The action cell itself also opens the details view; a click on its edit or delete
            // button does not reach this handler, because MudBlazor's buttons stop it there.
            builder.OpenComponent<MudTd>(4);
            builder.AddAttribute(5, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.Id)));
            builder.AddAttribute(6, "DataLabel", "Action");
            builder.AddAttribute(7, "style", "display: flex; justify-content:center; gap: 10px");
            builder.AddAttribute(8, "ChildContent", (RenderFragment)(actions =>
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
        }

        /// <summary>
        /// Uses the same region pattern as AddHeader, so the inner sequence numbers 0 to 3 are
        /// reused safely for every data cell.
        /// </summary>
        private void AddCell(RenderTreeBuilder builder, int sequence, RAMDto item, string label, object value)
        {
            builder.OpenRegion(sequence);
            builder.OpenComponent<MudTd>(0);
            builder.AddAttribute(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(item.Id)));
            builder.AddAttribute(2, "DataLabel", label);
            builder.AddAttribute(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, value)));
            builder.CloseComponent();
            builder.CloseRegion();
        }

        protected override async Task OnInitializedAsync()
        {
            // Runs once when the component first initializes; a non-success status leaves Elements
            // empty and shows no message.
            var response = await httpClient.GetAsync("https://localhost:7010/api/ram");

            if (response.IsSuccessStatusCode)
            {
                Elements = await response.Content.ReadFromJsonAsync<List<RAMDto>>();
            }
        }
        /// <summary>
        /// Adapts the two-argument filter to the one-argument Func the table expects, binding the
        /// current search text.
        /// </summary>
        private bool FilterFunc1(RAMDto element) => FilterFunc(element, searchString1);

        private bool FilterFunc(RAMDto element, string searchString)
        {
            if (string.IsNullOrWhiteSpace(searchString))
            {
                return true;
            }

            // Matching is a case-insensitive substring test on BrandName, then on Name; for
            // example, "king" matches a BrandName of "Kingston". Id and Price are not searched.
            if (element.BrandName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (element.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return false;
        }

        private void AddPage()
        {
            // A relative path, resolved against the app's base address by NavigationManager.
            navigate.NavigateTo("rams/add");
        }

        private void OpenView(int id)
        {
            var parameters = new DialogParameters<View>();
            // View declares Id as a string, so the int id is converted here, and View appends it
            // to its API URL.
            parameters.Add(x => x.Id, id.ToString());
            var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.Medium, FullWidth = true };
            // The dialog is not awaited; its result is ignored, and the table does not change when
            // it closes.
            DialogService.Show<View>("RAM details", parameters, options);
        }

        private void OpenEditPage(int id)
        {
            navigate.NavigateTo($"rams/edit/{id}");
        }

        /// <summary>
        /// async void because it is fired from a click callback; exceptions thrown after the first
        /// await are not returned to any caller, so a failed DeleteAsync is caught here.
        /// </summary>
        private async void Delete(int id)
        {
            var options = new DialogOptions() { BackgroundClass = "body" };

            // Waits for the user's answer; a cancel leaves both the list and the server untouched.
            var result = await DialogService.Show<YesNo>("Delete", options).Result;

            if (!result.Canceled)
            {
                HttpResponseMessage response;
                try
                {
                    // Only the request itself is guarded here; the response status is checked
                    // below.
                    response = await httpClient.DeleteAsync($"https://localhost:7010/api/ram/" + id);
                }
                catch (Exception)
                {
                    Snackbar.Add("Some problem with the server", Severity.Error);
                    return;
                }

                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("RAM successfully deleted!", Severity.Success);
                    // RemoveAll drops every row with this id. StateHasChanged is needed because
                    // the click callback counts as finished once this method reaches its first
                    // await, so no automatic re-render follows these later changes.
                    Elements.RemoveAll(i => i.Id == id);
                    StateHasChanged();
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    Snackbar.Add("RAM not found!", Severity.Warning);
                    Elements.RemoveAll(i => i.Id == id);
                    StateHasChanged();
                    // Both failure branches show a message and navigate to this same page; only a
                    // 404 drops the stale row from the local list.
                    navigate.NavigateTo("/rams");
                }
                else
                {
                    Snackbar.Add("Some problem with the server", Severity.Error);
                    navigate.NavigateTo("/rams");
                }
            }
        }
    }
}
