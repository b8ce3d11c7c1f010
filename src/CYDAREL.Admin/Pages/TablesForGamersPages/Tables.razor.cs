/*
 * Shows an admin grid of gamer tables loaded from a web API, with search, create, details, edit
 * and delete actions. On initialization the component fetches the whole list into Elements, which
 * the MudTable renders. The toolbar text field writes searchString1, and FilterFunc1 reads it for
 * each row, so typing narrows the visible rows. Row cells open a details dialog, the edit icon
 * navigates to an edit route, and the delete icon asks for confirmation before sending a DELETE.
 * Elements is the state these paths share: it is replaced as a whole on load and pruned in place
 * after a delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
namespace CYDAREL.Admin.Pages.TablesForGamersPages
{
    /// <summary>
    /// The page answers at /tablesforgamers, the same route that Delete navigates back to after a
    /// not-found or failed delete.
    /// </summary>
    [Route("/tablesforgamers")]
    public class Tables : ComponentBase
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
        /// Starts empty, so FilterFunc treats it as no search and every row is shown until the user
        /// types.
        /// </summary>
        private string searchString1 = "";
        /// <summary>
        /// Two-way bound to the table's SelectedItem: the table reads it through the parameter at
        /// 36 and writes it back through the callback at 37.
        /// </summary>
        private CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto selectedItem1;
        /// <summary>
        /// Starts as an empty list, so the table renders with no rows until the GET in
        /// OnInitializedAsync replaces it. Delete later removes rows from this same list.
        /// </summary>
        private List<CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto> Elements = new List<CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto>();
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<global::MudBlazor.MudTable<CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto>>(0);
            __builder.AddComponentParameter(1, "Items", Elements);
            __builder.AddComponentParameter(2, "Striped", true);
            __builder.AddComponentParameter(3, "Hover", true);
            __builder.AddComponentParameter(4, "Bordered", true);
            __builder.AddComponentParameter(5, "Dense", true);
            // The table calls this predicate once per row. FilterFunc1 reads searchString1 at call
            // time, so the current search text applies on each render.
            __builder.AddComponentParameter(6, "Filter", new Func<CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto, bool>(FilterFunc1));
            __builder.AddComponentParameter(7, "SelectedItem", selectedItem1);
            // Writes the row the table reports as selected back into selectedItem1, keeping the
            // field and the table in step.
            __builder.AddComponentParameter(8, "SelectedItemChanged", EventCallback.Factory.Create<CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => selectedItem1 = __value, selectedItem1)));
            __builder.AddComponentParameter(9, "ToolBarContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<global::MudBlazor.MudText>(10);
                __builder2.AddComponentParameter(11, "Typo", global::MudBlazor.Typo.h6);
                __builder2.AddAttribute(12, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(13, "Tables for gamers");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(14, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudSpacer>(15);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(16, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudTextField<string>>(17);
                __builder2.AddComponentParameter(18, "Label", "Search");
                __builder2.AddComponentParameter(19, "Adornment", global::MudBlazor.Adornment.Start);
                __builder2.AddComponentParameter(20, "AdornmentIcon", global::MudBlazor.Icons.Material.Filled.Search);
                __builder2.AddComponentParameter(21, "IconSize", global::MudBlazor.Size.Medium);
                __builder2.AddComponentParameter(22, "Class", "mt-0");
                __builder2.AddComponentParameter(23, "Value", searchString1);
                // Stores each new value the text field reports in searchString1. The re-render
                // that follows runs the filter again with the new text.
                __builder2.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => searchString1 = __value, searchString1)));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(25, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudSpacer>(26);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(27, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudButton>(28);
                // The Create button only navigates, through AddPage; no data is sent from this
                // page.
                __builder2.AddComponentParameter(29, "OnClick", EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, AddPage));
                __builder2.AddComponentParameter(30, "StartIcon", global::MudBlazor.Icons.Material.Filled.Add);
                __builder2.AddComponentParameter(31, "Variant", global::MudBlazor.Variant.Outlined);
                __builder2.AddComponentParameter(32, "Color", global::MudBlazor.Color.Success);
                __builder2.AddAttribute(33, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(34, "Create");
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.AddComponentParameter(35, "HeaderContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<global::MudBlazor.MudTh>(36);
                __builder2.AddAttribute(37, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(38, "id");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(39, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudTh>(40);
                __builder2.AddAttribute(41, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(42, "Brand name");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(43, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudTh>(44);
                __builder2.AddAttribute(45, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(46, "Name");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(47, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudTh>(48);
                __builder2.AddAttribute(49, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(50, "Price");
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(51, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudTh>(52);
                __builder2.AddAttribute(53, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(54, "Action");
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            // Renders one row per item. context is that row's DTO, and every cell captures
            // context.Id so a click acts on that row's record.
            __builder.AddComponentParameter(55, "RowTemplate", (global::Microsoft.AspNetCore.Components.RenderFragment<CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto>)((context) => (__builder2) =>
            {
                __builder2.OpenComponent<global::MudBlazor.MudTd>(56);
                // A click on any cell of the row opens the details dialog for this Id. The Action
                // cell at 164 does the same.
                __builder2.AddComponentParameter(57, "onclick", EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenView(context.Id)));
                __builder2.AddComponentParameter(58, "DataLabel", "id");
                __builder2.AddAttribute(59, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(60, context.Id);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(61, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudTd>(62);
                __builder2.AddComponentParameter(63, "onclick", EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenView(context.Id)));
                __builder2.AddComponentParameter(64, "DataLabel", "Brand name");
                __builder2.AddAttribute(65, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(66, context.BrandName);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(67, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudTd>(68);
                __builder2.AddComponentParameter(69, "onclick", EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenView(context.Id)));
                __builder2.AddComponentParameter(70, "DataLabel", "Name");
                __builder2.AddAttribute(71, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(72, context.Name);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(73, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudTd>(74);
                __builder2.AddComponentParameter(75, "onclick", EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenView(context.Id)));
                __builder2.AddComponentParameter(76, "DataLabel", "Price");
                __builder2.AddAttribute(77, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.AddContent(78, context.Price);
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(79, "\r\n        ");
                __builder2.OpenComponent<global::MudBlazor.MudTd>(80);
                __builder2.AddComponentParameter(81, "onclick", EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenView(context.Id)));
                __builder2.AddComponentParameter(82, "DataLabel", "Action");
                // Lays the two icon buttons side by side, centred and 10px apart, inside the
                // Action cell.
                __builder2.AddComponentParameter(83, "style", "display: flex; justify-content:center; gap: 10px");
                __builder2.AddAttribute(84, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<global::MudBlazor.MudIconButton>(85);
                    // The edit icon passes the row's Id to OpenEditPage, which builds the edit
                    // route from it.
                    __builder3.AddComponentParameter(86, "onclick", EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => OpenEditPage(context.Id)));
                    __builder3.AddComponentParameter(87, "Icon", global::MudBlazor.Icons.Material.Filled.Edit);
                    __builder3.AddComponentParameter(88, "Variant", global::MudBlazor.Variant.Filled);
                    __builder3.AddComponentParameter(89, "Color", global::MudBlazor.Color.Primary);
                    __builder3.AddComponentParameter(90, "Size", global::MudBlazor.Size.Medium);
                    __builder3.CloseComponent();
                    __builder3.AddMarkupContent(91, "\r\n            ");
                    __builder3.OpenComponent<global::MudBlazor.MudIconButton>(92);
                    // The delete icon passes the row's Id to Delete, which asks for confirmation
                    // before any request is sent.
                    __builder3.AddComponentParameter(93, "onclick", EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => Delete(context.Id)));
                    __builder3.AddComponentParameter(94, "Icon", global::MudBlazor.Icons.Material.Filled.Delete);
                    __builder3.AddComponentParameter(95, "Variant", global::MudBlazor.Variant.Filled);
                    __builder3.AddComponentParameter(96, "Color", global::MudBlazor.Color.Error);
                    __builder3.AddComponentParameter(97, "Size", global::MudBlazor.Size.Medium);
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
            }
            ));
            __builder.AddComponentParameter(98, "PagerContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
            {
                // Adds paging controls below the rows the table displays.
                __builder2.OpenComponent<global::MudBlazor.MudTablePager>(99);
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        protected override async Task OnInitializedAsync()
        {
            // On a non-success status the method only skips the assignment. Elements keeps its
            // empty initial list and no message is shown.
            var response = await httpClient.GetAsync("https://localhost:7010/api/tablesforgamers");
            if (response.IsSuccessStatusCode)
            {
                // Deserializes the JSON body into a new list, which replaces the empty initial
                // one.
                Elements = await response.Content.ReadFromJsonAsync<List<CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto>>();
            }
        }

        /// <summary>
        /// Gives the Filter parameter its one-argument shape by passing the current searchString1
        /// into FilterFunc.
        /// </summary>
        private bool FilterFunc1(CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto element) => FilterFunc(element, searchString1);

        /// <summary>
        /// Matches when the search text appears in BrandName or Name, ignoring case. Example: with
        /// search "desk" and an item whose BrandName has no "desk" but whose Name is "Gaming Desk",
        /// the first check fails, the second finds "Desk", and the row stays visible. Id and Price
        /// are never searched.
        /// </summary>
        private bool FilterFunc(CYDAREL.Admin.Models.TablesForgamersDTOs.TablesForGamersDto element, string searchString)
        {
            // Whitespace-only text such as "  " counts as empty here, so every row passes.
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
            // The path has no leading slash, so it is resolved against the app's base URI.
            navigate.NavigateTo("tablesforgamers/add");
        }
        //Open View page
        private void OpenView(int id)
        {
            // The id is turned into text because the View dialog's Id parameter, selected by the
            // lambda, is given as a string.
            DialogParameters<View> parameters = new ()
            {
                { x => x.Id, id.ToString()}
            };
            // Adds a close button and lets the dialog stretch to the full extra-large width.
            DialogOptions options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.ExtraLarge, FullWidth = true };
            // Show is not awaited and its result is not read, so nothing on this page reacts when
            // the details dialog closes.
            DialogService.Show<View>("Tables For Gamers details", parameters, options);
        }

        //Open Edit page
        private void OpenEditPage(int id)
        {
            // Puts the numeric id into the edit route. For example, id 7 gives
            // tablesforgamers/edit/7.
            navigate.NavigateTo($"tablesforgamers/edit/{id}");
        }

        /// <summary>
        /// Waits for the YesNo dialog, and only on confirmation sends DELETE for this id. Each
        /// outcome then gets its own snackbar: success, not found, server error, or a transport
        /// exception. On success and on 404, the row is also removed from Elements.
        /// </summary>
        private async void Delete(int id)
        {
            // Uses "body" as the CSS class for the dialog's backdrop.
            var options = new DialogOptions { BackgroundClass = "body" };
            var dialog = DialogService.Show<Layout.YesNo>("Delete", options);
            // Waits until the user closes the YesNo dialog. A result with Canceled false is
            // treated as confirmation, and any other result ends the method without a request.
            var result = await dialog.Result;
            if (result.Canceled == false)
            {
                HttpResponseMessage response;
                // The try only covers failures that throw, such as an unreachable server. HTTP
                // error statuses come back as a response and are handled by the branches below.
                try
                {
                    response = await httpClient.DeleteAsync("https://localhost:7010/api/tablesforgamers/" + id);
                }
                catch (Exception)
                {
                    // Returns right after the message, so Elements is unchanged and no navigation
                    // happens.
                    Snackbar.Add("Some problem with the server", Severity.Error);
                    return;
                }

                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Table successfully deleted!", Severity.Success);
                    // Removes every entry with this id from the local list, so the row disappears
                    // without reloading from the API.
                    Elements.RemoveAll(i => i.Id == id);
                    // The click handler registered at 178 does not wait for this method's awaits
                    // to finish. This explicit re-render is what makes the removed row disappear.
                    StateHasChanged();
                    return;
                }
                else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    // A 404 means the server has no item with this id, so the warning is shown
                    // and the stale row is removed locally.
                    Snackbar.Add("Table not found!", Severity.Warning);
                    // Same local pruning as on success, so a row the server no longer has is not
                    // left in the grid.
                    Elements.RemoveAll(i => i.Id == id);
                    StateHasChanged();
                    // Navigates to this page's own route, which does not reload the list.
                    navigate.NavigateTo("/tablesforgamers");
                }
                else
                {
                    // For other error statuses, Elements is left unchanged and only the error
                    // message is shown before navigating to this page's route.
                    Snackbar.Add("Some problem with the server", Severity.Error);
                    navigate.NavigateTo("/tablesforgamers");
                }
            }
        }
    }
}
