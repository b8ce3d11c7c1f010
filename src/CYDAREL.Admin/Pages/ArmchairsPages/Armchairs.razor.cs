/*
 * Shows armchairs fetched from a web API in a MudBlazor table with search, paging and per-row
 * actions. OnInitializedAsync loads every item into Elements, and the table shows only the rows
 * that pass the search filter. Clicking a data cell opens a details dialog. The action buttons
 * either navigate to the edit page or ask for confirmation and then send a DELETE request,
 * removing the row locally afterwards. The markup is built by hand in BuildRenderTree, and each
 * re-render rebuilds it from the current field values.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Net;
using CYDAREL.Admin.Layout;
using CYDAREL.Admin.Models.ArmchairsDTOs;

namespace CYDAREL.Admin.Pages.ArmchairsPages;

/// <summary>
/// Maps the component to the /armchairs route, so the router can navigate to it directly.
/// </summary>
[Route("/armchairs")]
public class Armchairs : ComponentBase
{
    [Inject]
    ISnackbar Snackbar { get; set; }

    [Inject]
    IDialogService DialogService { get; set; }

    [Inject]
    NavigationManager navigate { get; set; }

    /// <summary>
    /// Every request here uses an absolute localhost URL, so no base address on this client affects
    /// them.
    /// </summary>
    [Inject]
    HttpClient httpClient { get; set; }

    /// <summary>
    /// Bound two-way to the toolbar search field and read by FilterFunc1 on every render of the
    /// table.
    /// </summary>
    private string searchString1 = "";
    private ArmchairsDTO selectedItem1 = null;
    /// <summary>
    /// Starts empty so the table can render before the fetch finishes; a successful load replaces
    /// the whole list.
    /// </summary>
    private List<ArmchairsDTO> Elements = new List<ArmchairsDTO>();

    /// <summary>
    /// Sequence numbers are fixed literals so the renderer can match frames between renders;
    /// reordering or reusing them would disturb diffing.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudTable<ArmchairsDTO>>(0);
        builder.AddAttribute(1, "Items", Elements);
        builder.AddAttribute(2, "Dense", true);
        builder.AddAttribute(3, "Hover", true);
        builder.AddAttribute(4, "Bordered", true);
        builder.AddAttribute(5, "Striped", true);
        // The table calls this filter for each item in Elements, so the visible rows follow
        // searchString1 without copying the list.
        builder.AddAttribute(6, "Filter", new Func<ArmchairsDTO, bool>(FilterFunc1));
        builder.AddAttribute(7, "SelectedItem", selectedItem1);
        // Because the callback is created with this as receiver, the component re-renders after
        // the selection is stored.
        builder.AddAttribute(8, "SelectedItemChanged", EventCallback.Factory.Create<ArmchairsDTO>(this, value => { selectedItem1 = value; }));

        builder.AddAttribute(9, "ToolBarContent", (RenderFragment)(toolBar =>
        {
            toolBar.OpenComponent<MudText>(10);
            toolBar.AddAttribute(11, "Typo", Typo.h6);
            toolBar.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, "Armchairss")));
            toolBar.CloseComponent();

            toolBar.OpenComponent<MudSpacer>(15);
            toolBar.CloseComponent();

            toolBar.OpenComponent<MudTextField<string>>(17);
            toolBar.AddAttribute(18, "Placeholder", "Search");
            toolBar.AddAttribute(19, "Adornment", Adornment.Start);
            toolBar.AddAttribute(20, "AdornmentIcon", Icons.Material.Filled.Search);
            toolBar.AddAttribute(21, "IconSize", Size.Medium);
            toolBar.AddAttribute(22, "Class", "mt-0");
            toolBar.AddAttribute(23, "Value", searchString1);
            // Each change stores the text and re-renders, and the table then re-filters; typing
            // "oak" keeps rows whose Name or BrandName contains "OAK" in any case.
            toolBar.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => { searchString1 = value; }));
            toolBar.CloseComponent();

            toolBar.OpenComponent<MudSpacer>(26);
            toolBar.CloseComponent();

            toolBar.OpenComponent<MudButton>(28);
            toolBar.AddAttribute(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPage));
            toolBar.AddAttribute(30, "StartIcon", Icons.Material.Filled.Add);
            toolBar.AddAttribute(31, "Variant", Variant.Outlined);
            toolBar.AddAttribute(32, "Color", Color.Success);
            toolBar.AddAttribute(33, "ChildContent", (RenderFragment)(text => text.AddContent(34, "Create")));
            toolBar.CloseComponent();
        }));

        builder.AddAttribute(35, "HeaderContent", (RenderFragment)(header =>
        {
            header.OpenComponent<MudTh>(36);
            header.AddAttribute(37, "ChildContent", (RenderFragment)(text => text.AddContent(38, "id")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(40);
            header.AddAttribute(41, "ChildContent", (RenderFragment)(text => text.AddContent(42, "Name")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(44);
            header.AddAttribute(45, "ChildContent", (RenderFragment)(text => text.AddContent(46, "Brand name")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(48);
            header.AddAttribute(49, "ChildContent", (RenderFragment)(text => text.AddContent(50, "Price")));
            header.CloseComponent();

            header.OpenComponent<MudTh>(52);
            header.AddAttribute(53, "ChildContent", (RenderFragment)(text => text.AddContent(54, "Action")));
            header.CloseComponent();
        }));

        // The first four cells each open the details dialog for the row's ID. The action cell has
        // no onclick, so its buttons lead only to edit or delete.
        builder.AddAttribute(55, "RowTemplate", (RenderFragment<ArmchairsDTO>)(context => row =>
        {
            row.OpenComponent<MudTd>(56);
            row.AddAttribute(57, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.ID)));
            row.AddAttribute(58, "DataLabel", "id");
            row.AddAttribute(59, "ChildContent", (RenderFragment)(cell => cell.AddContent(60, context.ID)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(62);
            row.AddAttribute(63, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.ID)));
            row.AddAttribute(64, "DataLabel", "Name");
            row.AddAttribute(65, "ChildContent", (RenderFragment)(cell => cell.AddContent(66, context.Name)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(68);
            row.AddAttribute(69, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.ID)));
            row.AddAttribute(70, "DataLabel", "Brand name");
            row.AddAttribute(71, "ChildContent", (RenderFragment)(cell => cell.AddContent(72, context.BrandName)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(74);
            row.AddAttribute(75, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.ID)));
            row.AddAttribute(76, "DataLabel", "Price");
            row.AddAttribute(77, "ChildContent", (RenderFragment)(cell => cell.AddContent(78, context.Price)));
            row.CloseComponent();

            row.OpenComponent<MudTd>(80);
            row.AddAttribute(81, "DataLabel", "Action");
            row.AddAttribute(82, "style", "display: flex; justify-content:center; gap: 10px");
            row.AddAttribute(83, "ChildContent", (RenderFragment)(cell =>
            {
                cell.OpenComponent<MudIconButton>(84);
                cell.AddAttribute(85, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenEditPage(context.ID)));
                cell.AddAttribute(86, "Icon", Icons.Material.Filled.Edit);
                cell.AddAttribute(87, "Variant", Variant.Filled);
                cell.AddAttribute(88, "Color", Color.Primary);
                cell.AddAttribute(89, "Size", Size.Medium);
                cell.CloseComponent();

                cell.OpenComponent<MudIconButton>(91);
                cell.AddAttribute(92, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(context.ID)));
                cell.AddAttribute(93, "Icon", Icons.Material.Filled.Delete);
                cell.AddAttribute(94, "Variant", Variant.Filled);
                cell.AddAttribute(95, "Color", Color.Error);
                cell.AddAttribute(96, "Size", Size.Medium);
                cell.CloseComponent();
            }));
            row.CloseComponent();
        }));

        builder.AddAttribute(97, "PagerContent", (RenderFragment)(pager =>
        {
            pager.OpenComponent<MudTablePager>(98);
            pager.CloseComponent();
        }));
        builder.CloseComponent();
    }

    protected override async Task OnInitializedAsync()
    {
        // A non-success status skips the assignment, leaving Elements as the empty list, so the
        // table shows no rows.
        var response = await httpClient.GetAsync("https://localhost:7010/api/Armchairs");
        if (response.IsSuccessStatusCode)
        {
            Elements = await response.Content.ReadFromJsonAsync<List<ArmchairsDTO>>();
        }
    }

    /// <summary>
    /// Passes the ID to the View dialog as a string. The title comes from nameof, giving "Armchairs
    /// details".
    /// </summary>
    private void OpenView(int id)
    {
        var parameters = new DialogParameters<View>();
        parameters.Add(x => x.Id, id.ToString());

        var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.Medium, FullWidth = true };
        DialogService.Show<View>($"{nameof(Armchairs)} details", parameters, options);
    }

    private void OpenEditPage(int id)
    {
        // This relative path is resolved against the app's base URI.
        navigate.NavigateTo($"Armchairs/edit/{id}");
    }

    /// <summary>
    /// Runs only after the YesNo dialog returns a non-canceled result. It then sends the DELETE and
    /// reports one of four outcomes: a transport exception, success, 404, or any other status.
    /// </summary>
    private async void Delete(int id)
    {
        // DialogOptions define custom settings of the Dialog.
        var options = new DialogOptions() { BackgroundClass = "body" };

        // Shows the confirmation dialog with only a title and options, no parameters. The await
        // below suspends until the user answers.
        var dialog = DialogService.Show<YesNo>("Delete", options);

        var result = await dialog.Result;

        if (!result.Canceled)
        {

            HttpResponseMessage response;
            try
            {
                // Exceptions from sending the request are turned into a generic error snackbar,
                // and the method returns without touching the list.
                response = await httpClient.DeleteAsync($"https://localhost:7010/api/Armchairs/{id.ToString()}");
            }
            catch (Exception)
            {
                Snackbar.Add("Something went wrong!", Severity.Error);
                return;
            }
            // HttpStatusCode response from the api.
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add($"{nameof(Armchairs)} deleted successfully!", Severity.Success);

                // Remove the deleted row with matching ID from the Elements list.
                Elements.RemoveAll(x => x.ID == id);

                // The event callback's automatic re-render happens when the delegate first yields
                // at the dialog await, so list changes made afterwards need this explicit call to
                // appear.
                StateHasChanged();
            }
            else
                if (response.StatusCode == HttpStatusCode.NotFound)
            {
                Snackbar.Add($"{nameof(Armchairs)} not found!", Severity.Error);
                Elements.RemoveAll(x => x.ID == id);
                StateHasChanged();

                // A missing item is dropped from the local Elements list too, since navigating to
                // the same list route does not reload it.
                navigate.NavigateTo("/Armchairs");
            }
            else
            {
                // Covers every other non-success status, for example 500; the list is left
                // unchanged.
                Snackbar.Add("Something went wrong!", Severity.Error);
            }
        }

    }

    /// <summary>
    /// Captures the current search text, so the table's single-argument filter delegate can call
    /// FilterFunc.
    /// </summary>
    private bool FilterFunc1(ArmchairsDTO element) => FilterFunc(element, searchString1);

    /// <summary>
    /// A null, empty or whitespace search matches every row. Otherwise BrandName is checked first,
    /// then Name, both with case-insensitive ordinal Contains. For example, "lux" matches BrandName
    /// "LuxHome".
    /// </summary>
    private bool FilterFunc(ArmchairsDTO element, string searchString)
    {
        if (string.IsNullOrWhiteSpace(searchString))
            return true;
        if (element.BrandName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;
        if (element.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
            return true;
        return false;
    }

    /// <summary>
    /// Wired to the toolbar's Create button; it navigates to the add page.
    /// </summary>
    private void AddPage()
    {
        navigate.NavigateTo("armchairs/add");
    }
}
