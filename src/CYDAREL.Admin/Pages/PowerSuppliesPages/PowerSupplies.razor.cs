/*
 * Lists power supplies loaded from the API once at initialization into Elements, and filters the
 * table by brand or name through FilterFunc1 and searchString1. Row actions navigate to the add or
 * edit page or open the View component as a dialog for one id. Delete asks for confirmation in a
 * YesNo dialog, sends a DELETE for that id, and updates the local list and the snackbar from the
 * response.
 */
using System.Net;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using CYDAREL.Admin.Layout;
using CYDAREL.Admin.Models.PowerSuppliesDTOs;

namespace CYDAREL.Admin.Pages.PowerSuppliesPages;

public partial class PowerSupplies
{
    /// <summary>
    /// Set by dependency injection before any lifecycle method runs; null! only silences the
    /// nullable warning until then.
    /// </summary>
    [Inject] private ISnackbar Snackbar { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private NavigationManager navigate { get; set; } = null!;
    [Inject] private HttpClient httpClient { get; set; } = null!;

    string searchString1 = "";

    private PowerSuppliesDto selectedItem1 = null;

    private List<PowerSuppliesDto> Elements = new List<PowerSuppliesDto>()
    { };

    protected override async Task OnInitializedAsync()
    {
        using HttpResponseMessage response = await httpClient.GetAsync("https://localhost:7010/api/powersupplies");

        if (response.IsSuccessStatusCode)
        {
            // On a non-success status Elements stays empty, so the table starts with no rows.
            Elements = await response.Content.ReadFromJsonAsync<List<PowerSuppliesDto>>();
        }
    }

    private bool FilterFunc1(PowerSuppliesDto element) =>
        FilterFunc(element, searchString1);

    private bool FilterFunc(PowerSuppliesDto element, string searchString)
    {
        // Blank search text keeps every row; otherwise a case-insensitive substring match on brand
        // or name keeps it.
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
        navigate.NavigateTo("powersupplies/add");
    }

    private void OpenView(int id)
    {
        // View's Id parameter takes a string, so the int id is converted here.
        var parameters = new DialogParameters<View> { { x => x.Id, id.ToString() } };
        var options = new DialogOptions { CloseButton = true, MaxWidth = MaxWidth.Medium, FullWidth = true };
        DialogService.Show<View>("power supplies details", parameters, options);
    }

    private void OpenEditPage(int id)
    {
        navigate.NavigateTo($"powersupplies/edit/{id}");
    }

    /// <summary>
    /// Runs as async void from the row button, so the table only refreshes through the explicit
    /// StateHasChanged call below; an exception thrown here is not returned to the caller, so a
    /// failed DeleteAsync is caught and reported here.
    /// </summary>
    private async void Delete(int id)
    {
        var result = await DialogService.Show<YesNo>("Delete", new DialogOptions { BackgroundClass = "body" }).Result;
        // A canceled dialog result sends no request and leaves the list untouched.
        if (!result.Canceled)
        {
            HttpResponseMessage response;
            try
            {
                response = await httpClient.DeleteAsync("https://localhost:7010/api/powersupplies/" + id);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                return;
            }

            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("power supply successfully deleted!", Severity.Success);
                // Removing the row locally avoids reloading the whole list from the API.
                Elements.RemoveAll(i => i.Id == id);
                StateHasChanged();
            }
            else if (response.StatusCode == HttpStatusCode.NotFound)
            {
                Snackbar.Add("power supply not found!", Severity.Warning);
                // A 404 means the server has no such id, so the row is dropped locally the same
                // way before navigating.
                Elements.RemoveAll(i => i.Id == id);
                StateHasChanged();
                navigate.NavigateTo("/powersupplies");
            }
            else
            {
                // Any other status keeps the row in Elements.
                Snackbar.Add("Some problem with the server", Severity.Error);
                navigate.NavigateTo("/powersupplies");
            }
        }
    }
}
