/*
 * Loads one power supply by its Id from the API when this dialog component initializes and keeps
 * it for display; a non-success response leaves the empty default object in place.
 */
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components;
using MudBlazor;
using CYDAREL.Admin.Models.PowerSuppliesDTOs;

namespace CYDAREL.Admin.Pages.PowerSuppliesPages;

public partial class View
{
    
    [Parameter] public string Id { get; set; } = null!;
    [CascadingParameter] private MudDialogInstance MudDialog { get; set; } = null!;
    [Inject] private HttpClient httpClient { get; set; } = null!;

    /// <summary>
    /// Starts as an empty object so the view has something to bind before the request completes.
    /// </summary>
    private PowerSuppliesDto powersupply = new PowerSuppliesDto()
    { };

    protected override async Task OnInitializedAsync()
    {
        using HttpResponseMessage response = await httpClient.GetAsync("https://localhost:7010/api/powersupplies/" + Id);

        if (response.IsSuccessStatusCode)
        {
            // Replaces the default only on a success status.
            powersupply = await response.Content.ReadFromJsonAsync<PowerSuppliesDto>();
        }
    }
}
