/*
 * Backs a page that loads a headphones list from a local API, filters it by a search string, and
 * offers add, edit, view and delete actions per row. Elements is filled once in OnInitializedAsync
 * and is afterwards changed here only by removing rows after a delete. Viewing opens a dialog with
 * the id, while edit and add navigate to other routes. Delete first asks a yes/no dialog, then
 * calls the API and reports the outcome in a snackbar.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using System.Collections.Generic;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Timers;
using CYDAREL.Admin.Layout;
using CYDAREL.Admin.Models;
using CYDAREL.Admin.Models.HeadphonesDTOs;
using static System.Net.WebRequestMethods;

namespace CYDAREL.Admin.Pages.HeadphonesPage;

[Route("/headphones")]
public partial class Headphones
{

    [Inject]
    private ISnackbar Snackbar { get; set; } = default!;

    [Inject]
    private IDialogService DialogService { get; set; } = default!;


    [Inject]
    private NavigationManager navigate { get; set; } = default!;

    [Inject]
    private HttpClient httpClient { get; set; } = default!;


    private string searchString1 = "";
    private HeadphonesDTO? selectedItem1 = null;
    /// <summary>
    /// Starts empty so the table can render before the fetch finishes, and stays empty if the fetch
    /// fails.
    /// </summary>
    private List<HeadphonesDTO> Elements = new List<HeadphonesDTO>();

    protected override async Task OnInitializedAsync()
    {
        var response = await httpClient.GetAsync($"https://localhost:7010/api/Headphones");

        // On a non-success status the list is left as it was, with no message shown.
        if (response.IsSuccessStatusCode)
        {
            Elements = await response.Content.ReadFromJsonAsync<List<HeadphonesDTO>>();
        }


    }
    private void OpenEditPage(int id)
    {
        navigate.NavigateTo($"Headphones/edit/{id}");
    }

    private void OpenView(int id)
    {
        // The View dialog takes the id as a string, so id 7 is passed as "7".
        var parameters = new DialogParameters<View> { { x => x.Id, (id).ToString() }, };
        var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.ExtraLarge, FullWidth = true };
        DialogService.Show<View>("Headphones details", parameters, options);
    }

    /// <summary>
    /// async void, so exceptions are not observed by the caller, and a failed HTTP call is caught
    /// here; the row click does not wait for this to finish.
    /// </summary>
    private async void Delete(int id)
    {

        DialogOptions dialogOptions = new DialogOptions()
        {
            BackgroundClass = "body",
        };
        var dialog = DialogService.Show<YesNo>("Delete", dialogOptions);
        var result = await dialog.Result;
        // A canceled dialog result skips the request, leaving the server and the list untouched.
        if (!result.Canceled)
        {
            HttpResponseMessage response;
            try
            {
                response = await httpClient.DeleteAsync($"https://localhost:7010/api/Headphones/" + id);
            }
            catch (Exception)
            {
                Snackbar.Add("Something went wrong!", Severity.Error);
                return;
            }

            if (response.IsSuccessStatusCode)
            {
                // RemoveAll drops every row with the matching ID, and StateHasChanged asks for a
                // rerender so the removed row disappears from the table.
                Snackbar.Add("Headphones deleted successfully!", Severity.Success); Elements.RemoveAll(x => x.ID == id);
                StateHasChanged();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                Snackbar.Add("Headphones not found!", Severity.Error);
                Elements.RemoveAll(x => x.ID == id);
                StateHasChanged();
                // A 404 means the row is stale, so it is dropped here; navigating to this same
                // page does not reload the list.
                navigate.NavigateTo("/Headphones");
            }
            else
            {
                // Any other status, such as 500, gets the same generic message as a thrown
                // exception.
                Snackbar.Add("Something went wrong!", Severity.Error);
            }


        }


    }
    /// <summary>
    /// Fixes the search argument to searchString1, so the table filter only needs the element.
    /// </summary>
    private bool FilterFunc1(HeadphonesDTO element) => FilterFunc(element, searchString1);

    private bool FilterFunc(HeadphonesDTO element, string searchString)
    {
        // A blank search matches every row; otherwise a case-insensitive substring of the brand or
        // the name matches, so "son" matches a brand "Sony".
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
        navigate.NavigateTo("headphones/add");
    }

}
