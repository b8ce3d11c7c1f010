/*
 * Loads monitor records from the API into a list that the page displays, filters them by search
 * text, and handles add, view, edit and delete actions. The list is fetched once when the
 * component initializes. View opens a details dialog, while add and edit navigate to other pages.
 * Delete asks for confirmation in a yes/no dialog, calls the API, and updates the in-memory list
 * so the table shows the result without fetching again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Net;
using CYDAREL.Admin.Layout;
using CYDAREL.Admin.Models.MonitorDTOs;
using static System.Net.WebRequestMethods;

namespace CYDAREL.Admin.Pages.MonitorPages
{
    [Route("/monitors")]
    public partial class Monitors : ComponentBase
    {
        [Inject] private ISnackbar Snackbar { get; set; }
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] NavigationManager navigate { get; set; }
        [Inject] HttpClient httpClient { get; set; }
        private string searchString1 = "";
        private MonitorDto selectedItem1 = null;
        /// <summary>
        /// Starts empty so the page can render before the fetch finishes, and stays empty if the
        /// response is not successful.
        /// </summary>
        private List<MonitorDto> Elements = new List<MonitorDto>();


        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync("https://localhost:7010/api/monitors");
            if (response.IsSuccessStatusCode)
            {
                Elements = await response.Content.ReadFromJsonAsync<List<MonitorDto>>();
            }
        }
        /// <summary>
        /// Ties the shared filter to the first search box's text, so the table gets a one-argument
        /// predicate.
        /// </summary>
        private bool FilterFunc1(MonitorDto element) => FilterFunc(element, searchString1);

        private bool FilterFunc(MonitorDto element, string searchString)
        {
            // Blank or whitespace-only search text keeps every row; otherwise a case-insensitive
            // match on brand or name keeps it, e.g. "abc" matches BrandName "ABC Pro".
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
            navigate.NavigateTo($"monitors/add");
        }
        private void OpenView(int id)
        {
            var parameters = new DialogParameters<View>();
            // The dialog's Id parameter is a string, so the integer id is converted.
            parameters.Add(x => x.Id, id.ToString());
            var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.Medium, FullWidth = true };
            DialogService.Show<View>("Monitor details", parameters, options);
        }

        private void OpenEditPage(int id)
        {
            navigate.NavigateTo($"monitors/edit/{id}");
        }

        private async void Delete(int id)
        {
            var options = new DialogOptions { BackgroundClass = "body" };
            var dialog = DialogService.Show<YesNo>("Delete", options);
            // Waits for the user's answer; only a non-cancelled result goes on to the delete
            // request.
            var result = await dialog.Result;

            if (!result.Canceled)
            {
                HttpResponseMessage response;
                try
                {
                    response = await httpClient.DeleteAsync($"https://localhost:7010/api/monitors/" + id);
                }
                catch (Exception)
                {
                    Snackbar.Add("Some problem with the server", Severity.Error);
                    return;
                }
                if (response.IsSuccessStatusCode)
                {
                    Snackbar.Add("Monitor successfully deleted!", severity: Severity.Success);
                    // Removes the row locally instead of reloading. Because the method returns
                    // void, the caller has nothing to await, so a re-render is requested
                    // explicitly after the awaited calls.
                    Elements.RemoveAll(i => i.Id == id);
                    StateHasChanged();
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    Snackbar.Add("Monitor not found!", severity: Severity.Warning);
                    // A 404 means the record no longer exists on the server, so it is also dropped
                    // from the list.
                    Elements.RemoveAll(i => i.Id == id);
                    StateHasChanged();
                    navigate.NavigateTo("/monitors");
                }
                else
                {
                    Snackbar.Add("Some problem with the server", severity: Severity.Error);
                    navigate.NavigateTo("/monitors");
                }
            }
        }
        
    }
}
