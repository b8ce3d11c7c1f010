/*
 * Loads all keyboards from the API once at initialization into Elements, which the page's table
 * shows through FilterFunc1 and the current searchString1. Row actions either navigate to the add
 * page or open the View component as a dialog for one keyboard id.
 */
using Microsoft.AspNetCore.Components;
using MudBlazor;
using CYDAREL.Admin.Models.KeyboardDTOs;

namespace CYDAREL.Admin.Pages.KeyboardPages
{
    [Route("/keyboards")]
    public partial class Keyboards : ComponentBase
    {
        [Inject] private IDialogService DialogService { get; set; }
        [Inject] NavigationManager navigate { get; set; }
        [Inject] HttpClient httpClient { get; set; }
        private string searchString1 = "";
        private KeyboardDto selectedItem1 = null;
        private List<KeyboardDto> Elements = new List<KeyboardDto>();

        protected override async Task OnInitializedAsync()
        {
            var response = await httpClient.GetAsync("https://localhost:7010/api/keyboards");
            if (response.IsSuccessStatusCode)
            {
                // Elements is replaced only on a success status; any other status leaves the empty
                // list from field initialization, so the table shows no rows.
                Elements = await response.Content.ReadFromJsonAsync<List<KeyboardDto>>();
            }
        }

        private bool FilterFunc1(KeyboardDto element) => FilterFunc(element, searchString1);

        private bool FilterFunc(KeyboardDto element, string searchString)
        {
            // Blank or whitespace-only search text keeps every row; otherwise a row stays if the
            // text occurs anywhere in the brand or the name, ignoring case, so "abc" keeps a
            // keyboard named "ABC Pro".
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
            navigate.NavigateTo("keyboards/add");
        }

        private void OpenView(int id)
        {
            var parameters = new DialogParameters<View>();
            parameters.Add(x => x.Id, id.ToString());
            var options = new DialogOptions() { CloseButton = true, MaxWidth = MaxWidth.Medium, FullWidth = true };
            DialogService.Show<View>("Keyboard details", parameters, options);
        }
    }
}
