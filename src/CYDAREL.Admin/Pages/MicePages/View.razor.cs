/*
 * Fetches one mice record by Id from the local API when the component initializes, storing it in
 * mice.
 */
using System.Net.Http.Json;
using CYDAREL.Admin.Models.MiceDTOs;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using MudBlazor;

namespace CYDAREL.Admin.Pages.MicePages;

public partial class View
{
    
    [CascadingParameter] 
    private MudDialogInstance MudDialog { get; set; }
    
    /// <summary>
    /// Starts as an empty object so the component has something to bind to before, or without, a
    /// successful load.
    /// </summary>
    private MiceDto mice = new MiceDto();

    [Parameter] 
    public string Id { get; set; }

    [Inject] 
    private HttpClient httpClient { get; set; }
    protected override async Task OnInitializedAsync()
    {
        var response = await httpClient.GetAsync($"https://localhost:7010/api/mices/{Id}");
        // On a failed status the empty default stays and no error is raised.
        if (response.IsSuccessStatusCode)
        {
            mice = await response.Content.ReadFromJsonAsync<MiceDto>();
        }
    }
}
