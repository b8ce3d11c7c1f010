/*
 * Fetches one headphones record by Id when the dialog initializes and stores it in the field the
 * markup reads. On a non-success status the empty DTO stays.
 */
using System.Net.Http.Json;
using CYDAREL.Admin.Models.HeadphonesDTOs;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace CYDAREL.Admin.Pages.HeadphonesPage;

public partial class View
{
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    /// <summary>
    /// Starts non-null, so the first render, which runs before the fetch completes, has an object
    /// to read.
    /// </summary>
    private HeadphonesDTO headphones = new HeadphonesDTO();

    [Parameter]
    public string Id { get; set; }

    [Inject]
    private HttpClient httpClient { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var response = await httpClient.GetAsync($"https://localhost:7010/api/Headphones/{Id}");
        if (response.IsSuccessStatusCode)
        {
            headphones = await response.Content.ReadFromJsonAsync<HeadphonesDTO>();
        }
    }
}
