/*
 * Builds, by hand, an admin page that loads drive records over HTTP and shows them in a MudBlazor
 * table with a search filter and paging. OnInitializedAsync fills Elements once. The table reads
 * that list, keeps only the rows that pass FilterFunc1 against searchString1, and draws each row
 * through RenderRow. Clicking a data cell opens a View dialog, and the edit button goes to an edit
 * route. The delete button asks for confirmation in a YesNo dialog, calls the API, then trims the
 * local list. Event callbacks update the shared fields, so each user action leads to a re-render.
 */
using System.Net;
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using CYDAREL.Admin.Layout;
using CYDAREL.Admin.Models.DrivesDTOs;

namespace CYDAREL.Admin.Pages.DrivesPages
{
    [Route("/drives")]
    public class Drives : ComponentBase
    {
        /// <summary>
        /// Holds the table's current selection. SelectedItemChanged writes it and the next render
        /// passes it back as SelectedItem, so the selection survives re-renders.
        /// </summary>
        private DrivesDTO selectedItem1 = null;
        /// <summary>
        /// Bound to the toolbar search field. An empty or whitespace value lets every row through
        /// the filter.
        /// </summary>
        private string searchString1 = "";
        /// <summary>
        /// Starts empty, so the table renders with no rows until loading finishes. A successful
        /// load replaces the whole list; deletes remove entries from it in place.
        /// </summary>
        List<DrivesDTO> Elements = new List<DrivesDTO>();

        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] NavigationManager navigate { get; set; }
        [Inject] HttpClient httpClient { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are constant literals so Blazor's diffing can match frames between
            // renders. Each nested RenderFragment starts its own numbering from zero.
            builder.OpenComponent<MudTable<DrivesDTO>>(0);
            builder.AddComponentParameter(1, "Items", Elements);
            builder.AddComponentParameter(2, "Dense", true);
            builder.AddComponentParameter(3, "Hover", true);
            builder.AddComponentParameter(4, "Bordered", true);
            builder.AddComponentParameter(5, "Striped", true);
            // The table calls this delegate for every row, and FilterFunc1 reads searchString1 at
            // call time, so new search text takes effect on the next render.
            builder.AddComponentParameter(6, "Filter", new Func<DrivesDTO, bool>(FilterFunc1));
            builder.AddComponentParameter(7, "SelectedItem", selectedItem1);
            // The callback is created with this component as its receiver, so Blazor re-renders
            // the page after the assignment runs.
            builder.AddComponentParameter(8, "SelectedItemChanged", EventCallback.Factory.Create<DrivesDTO>(this, (DrivesDTO value) => { selectedItem1 = value; }));
            builder.AddComponentParameter(9, "ToolBarContent", (RenderFragment)RenderToolBar);
            builder.AddComponentParameter(10, "HeaderContent", (RenderFragment)RenderHeader);
            // RenderRow is invoked once per visible item and returns that item's row content.
            builder.AddComponentParameter(11, "RowTemplate", (RenderFragment<DrivesDTO>)RenderRow);
            builder.AddComponentParameter(12, "PagerContent", (RenderFragment)RenderPager);
            builder.CloseComponent();
        }

        private void RenderToolBar(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudText>(0);
            builder.AddComponentParameter(1, "Typo", Typo.h6);
            builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Drives")));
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
            // Storing the text through a component-owned callback triggers a re-render, which
            // makes the table run the filter again with the new value.
            builder.AddComponentParameter(11, "ValueChanged", EventCallback.Factory.Create<string>(this, (string value) => { searchString1 = value; }));
            builder.CloseComponent();

            builder.OpenComponent<MudSpacer>(12);
            builder.CloseComponent();

            builder.OpenComponent<MudButton>(13);
            builder.AddComponentParameter(14, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => AddPage()));
            builder.AddComponentParameter(15, "StartIcon", Icons.Material.Filled.Add);
            builder.AddComponentParameter(16, "Variant", Variant.Outlined);
            builder.AddComponentParameter(17, "Color", Color.Success);
            builder.AddComponentParameter(18, "ChildContent", (RenderFragment)(content => content.AddContent(0, "Create")));
            builder.CloseComponent();
        }

        private void RenderHeader(RenderTreeBuilder builder)
        {
            RenderHeaderCell(builder, "id");
            RenderHeaderCell(builder, "Name");
            RenderHeaderCell(builder, "Brand name");
            RenderHeaderCell(builder, "Price");
            RenderHeaderCell(builder, "Action");
        }

        private void RenderHeaderCell(RenderTreeBuilder builder, string text)
        {
            builder.OpenComponent<MudTh>(0);
            builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
            builder.CloseComponent();
        }

        /// <summary>
        /// Emits four clickable data cells and then an Action cell. The lambdas in that cell
        /// capture context, so each row's edit and delete buttons act on that row's own ID.
        /// </summary>
        private RenderFragment RenderRow(DrivesDTO context) => builder =>
        {
            RenderCell(builder, context, "id", context.ID);
            RenderCell(builder, context, "Name", context.Name);
            RenderCell(builder, context, "Brand name", context.BrandName);
            RenderCell(builder, context, "Price", context.Price);

            builder.OpenComponent<MudTd>(0);
            builder.AddComponentParameter(1, "DataLabel", "Action");
            builder.AddComponentParameter(2, "style", "display: flex; justify-content:center; gap: 10px");
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content =>
            {
                RenderIconButton(content, Icons.Material.Filled.Edit, Color.Primary, () => OpenEditPage(context.ID));
                RenderIconButton(content, Icons.Material.Filled.Delete, Color.Error, () => Delete(context.ID));
            }));
            builder.CloseComponent();
        };

        /// <summary>
        /// The value arrives as object and AddContent renders its string form, so Price and ID are
        /// shown through their ToString output.
        /// </summary>
        private void RenderCell(RenderTreeBuilder builder, DrivesDTO item, string label, object value)
        {
            builder.OpenComponent<MudTd>(0);
            // The click handler sits on each data cell rather than on the whole row, so clicks on
            // the Action cell's buttons do not also open the detail dialog.
            builder.AddComponentParameter(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(item.ID)));
            builder.AddComponentParameter(2, "DataLabel", label);
            builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(content => content.AddContent(0, value)));
            builder.CloseComponent();
        }

        private void RenderIconButton(RenderTreeBuilder builder, string icon, Color color, Action onClick)
        {
            builder.OpenComponent<MudIconButton>(0);
            builder.AddComponentParameter(1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            builder.AddComponentParameter(2, "Icon", icon);
            builder.AddComponentParameter(3, "Variant", Variant.Filled);
            builder.AddComponentParameter(4, "Color", color);
            builder.AddComponentParameter(5, "Size", Size.Medium);
            builder.CloseComponent();
        }

        private void RenderPager(RenderTreeBuilder builder)
        {
            builder.OpenComponent<MudTablePager>(0);
            builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // Loads the full list once, when the component first initializes. On a non-success
            // status Elements keeps its empty list, and the table shows no rows.
            HttpResponseMessage response = await httpClient.GetAsync("https://localhost:7010/api/Drives");

            if (response.IsSuccessStatusCode)
            {
                Elements = await response.Content.ReadFromJsonAsync<List<DrivesDTO>>();
            }
        }
        private void OpenView(int id)
        {
            // View receives the ID as a string, so the int is converted here.
            var parameters = new DialogParameters<View>
            {
                { x => x.Id, id.ToString() }
            };

            var options = new DialogOptions
            {
                CloseButton = true,
                MaxWidth = MaxWidth.Medium,
                FullWidth = true
            };

            DialogService.Show<View>("Drivers details", parameters, options);
        }
        private void OpenEditPage(int id)
        {
            // A relative path, so it resolves against the app's base URI.
            navigate.NavigateTo($"Drives/edit/{id}");
        }

        /// <summary>
        /// Declared async void because it is invoked from a plain Action lambda. The EventCallback
        /// that wraps it finishes as soon as the first await is reached, so re-renders after the
        /// HTTP call have to be requested by hand.
        /// </summary>
        private async void Delete(int id)
        {
            var options = new DialogOptions { BackgroundClass = "body" };
            // Waits until the user closes the dialog. If it was canceled, nothing is sent and the
            // list stays as it is.
            var result = await DialogService.Show<YesNo>("Delete", options).Result;

            if (!result.Canceled)
            {
                HttpResponseMessage response;
                // Exceptions thrown by the request itself are caught here. The user sees an error
                // and the list is left untouched.
                try
                {
                    response = await httpClient.DeleteAsync($"https://localhost:7010/api/Drives/{id}");
                }
                catch (Exception)
                {
                    Snackbar.Add("Something went wrong!", Severity.Error);
                    return;
                }
                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Drives deleted successfully!", Severity.Success);
                    // Removes every entry with this ID. The StateHasChanged call that follows is
                    // needed because the automatic re-render already ran before this await
                    // finished.
                    Elements.RemoveAll(x => x.ID == id);
                    StateHasChanged();
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    Snackbar.Add("Drives not found!", Severity.Error);
                    Elements.RemoveAll(x => x.ID == id);
                    StateHasChanged();
                    // A 404 means the item no longer exists on the server, so its row is dropped
                    // too; navigating to the same list route does not reload the list.
                    navigate.NavigateTo("/Drives");
                }
                else
                {
                    // Any other status leaves the list unchanged and only reports the failure.
                    Snackbar.Add("Something went wrong!", Severity.Error);
                }
            }
        }

        private bool FilterFunc1(DrivesDTO element) => FilterFunc(element, searchString1);

        /// <summary>
        /// Matching is a case-insensitive substring check. Brand name is tested first and name only
        /// when the brand does not match; for example, search text "sam" accepts a row whose brand
        /// is "Samsung" without looking at its name.
        /// </summary>
        private bool FilterFunc(DrivesDTO element, string searchString)
        {
            if (string.IsNullOrWhiteSpace(searchString))
            {
                return true;
            }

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
            // Opens the create route. The list is only fetched again if this page initializes
            // anew.
            navigate.NavigateTo("drives/add");
        }
    }
}
