/*
 * Dialog code that fetches one armchair by Id when the dialog opens and keeps it in armchairs for
 * display. A non-success status leaves the empty default object, so the dialog shows blank values.
 */
using System.Net.Http.Json;
using CYDAREL.Admin.Models.ArmchairsDTOs;
using Microsoft.AspNetCore.Components;
using MudBlazor;

namespace CYDAREL.Admin.Pages.ArmchairsPages;

public partial class View
{
    [CascadingParameter]
    private MudDialogInstance MudDialog { get; set; }

    private ArmchairsDTO armchairs = new ArmchairsDTO();

    [Parameter]
    public string Id { get; set; }

    [Inject]
    private HttpClient httpClient { get; set; }

    protected override async Task OnInitializedAsync()
    {
        var response = await httpClient.GetAsync($"https://localhost:7010/api/Armchairs/{Id}");
        if (response.IsSuccessStatusCode)
        {
            armchairs = await response.Content.ReadFromJsonAsync<ArmchairsDTO>();
        }
    }
}
