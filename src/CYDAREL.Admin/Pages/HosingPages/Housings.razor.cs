/*
 * Shows housings in a searchable MudTable built by hand in BuildRenderTree, filled once from the
 * housings API when the page initialises. The search box writes searchString1, which FilterFunc1
 * reads to filter on name and brand name. Each row opens a details dialog when clicked and has
 * edit and delete buttons; create and edit move to other routes. Delete confirms through a YesNo
 * dialog, calls the API, and updates the shared Elements list in place so the table redraws
 * without fetching again.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;
using CYDAREL.Admin.Models.HousingDTOs;
using CYDAREL.Admin.Layout;
using MudBlazor;
using System.Net;

namespace CYDAREL.Admin.Pages.HosingPages;
[Route("/housings")]
public class Housings:ComponentBase
{
	[Inject]
	private ISnackbar Snackbar { get; set; }
	[Inject]
	private IDialogService DialogService{ get; set; }
	[Inject]
	private NavigationManager navigate{ get; set; }
	[Inject]
	private HttpClient httpClient{ get; set; }
	/// <summary>
	/// Empty by default, so FilterFunc keeps every row until the user types.
	/// </summary>
	private string searchString1 = "";
	private HousingDto selectedItem1;
	/// <summary>
	/// Starts as an empty list so the table can render before the fetch finishes; it is replaced on
	/// a successful load and trimmed in place by Delete.
	/// </summary>
	List<HousingDto> Elements = new List<HousingDto>();

	/// <summary>
	/// Each sequence number is a fixed constant tied to its call site, so the renderer can match
	/// frames between renders; the helper methods take a base number and count up from it.
	/// </summary>
	protected override void BuildRenderTree(RenderTreeBuilder builder)
	{
		builder.OpenComponent<MudTable<HousingDto>>(0);
		builder.AddAttribute(1, "Items", Elements);
		builder.AddAttribute(2, "Dense", true);
		builder.AddAttribute(3, "Hover", true);
		builder.AddAttribute(4, "Bordered", true);
		builder.AddAttribute(5, "Striped", true);
		builder.AddAttribute(6, "Filter", new Func<HousingDto, bool>(FilterFunc1));
		builder.AddAttribute(7, "SelectedItem", selectedItem1);
		// Creating the callback with this as receiver makes the component render again after the
		// selection changes.
		builder.AddAttribute(8, "SelectedItemChanged", EventCallback.Factory.Create<HousingDto>(this, value => selectedItem1 = value));
		builder.AddAttribute(9, "ToolBarContent", (RenderFragment)(toolbar =>
		{
			toolbar.OpenComponent<MudText>(10);
			toolbar.AddAttribute(11, "Typo", Typo.h6);
			toolbar.AddAttribute(12, "ChildContent", (RenderFragment)(text => text.AddContent(13, "Housings")));
			toolbar.CloseComponent();
			toolbar.OpenComponent<MudSpacer>(15);
			toolbar.CloseComponent();
			toolbar.OpenComponent<MudTextField<string>>(17);
			toolbar.AddAttribute(18, "Placeholder", "Search");
			toolbar.AddAttribute(19, "Adornment", Adornment.Start);
			toolbar.AddAttribute(20, "AdornmentIcon", Icons.Material.Filled.Search);
			toolbar.AddAttribute(21, "IconSize", Size.Medium);
			toolbar.AddAttribute(22, "Class", "mt-0");
			toolbar.AddAttribute(23, "Value", searchString1);
			// Assigning the text and rendering again makes the table run the filter with the new
			// string.
			toolbar.AddAttribute(24, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchString1 = value));
			toolbar.CloseComponent();
			toolbar.OpenComponent<MudSpacer>(26);
			toolbar.CloseComponent();
			toolbar.OpenComponent<MudButton>(28);
			toolbar.AddAttribute(29, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, AddPage));
			toolbar.AddAttribute(30, "StartIcon", Icons.Material.Filled.Add);
			toolbar.AddAttribute(31, "Variant", Variant.Filled);
			toolbar.AddAttribute(32, "Color", Color.Success);
			toolbar.AddAttribute(33, "ChildContent", (RenderFragment)(text => text.AddContent(34, "Create")));
			toolbar.CloseComponent();
		}));
		builder.AddAttribute(35, "HeaderContent", (RenderFragment)(header =>
		{
			// Each header call uses two sequence numbers, starting from the base it is given.
			AddHeaderCell(header, 36, "id");
			AddHeaderCell(header, 40, "Name");
			AddHeaderCell(header, 44, "Brand name");
			AddHeaderCell(header, 48, "Price");
			AddHeaderCell(header, 52, "Action");
		}));
		// The outer lambda takes the row's item and returns a fragment that writes that row's
		// cells.
		builder.AddAttribute(55, "RowTemplate", (RenderFragment<HousingDto>)(context => row =>
		{
			// AddCell uses four sequence numbers, from base to base+3, so bases 56, 62, 68 and 74
			// never overlap.
			AddCell(row, 56, context, "id", context.Id);
			AddCell(row, 62, context, "Name", context.Name);
			AddCell(row, 68, context, "Brand name", context.BrandName);
			AddCell(row, 74, context, "Price", context.Price);
			row.OpenComponent<MudTd>(80);
			// Clicking the action cell opens the same details dialog as clicking a data cell.
			row.AddAttribute(81, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(context.Id)));
			row.AddAttribute(82, "DataLabel", "Action");
			row.AddAttribute(83, "style", "display: flex; justify-content:center; gap: 10px");
			row.AddAttribute(84, "ChildContent", (RenderFragment)(cell =>
			{
				cell.OpenComponent<MudIconButton>(85);
				cell.AddAttribute(86, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenEditPage(context.Id)));
				cell.AddAttribute(87, "Icon", Icons.Material.Filled.Edit);
				cell.AddAttribute(88, "Variant", Variant.Outlined);
				cell.AddAttribute(89, "Color", Color.Primary);
				cell.AddAttribute(90, "Size", Size.Medium);
				cell.CloseComponent();
				cell.OpenComponent<MudIconButton>(92);
				cell.AddAttribute(93, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Delete(context.Id)));
				cell.AddAttribute(94, "Icon", Icons.Material.Filled.Delete);
				cell.AddAttribute(95, "Variant", Variant.Outlined);
				cell.AddAttribute(96, "Color", Color.Error);
				cell.AddAttribute(97, "Size", Size.Medium);
				cell.CloseComponent();
			}));
			row.CloseComponent();
		}));
		builder.AddAttribute(98, "PagerContent", (RenderFragment)(pager =>
		{
			pager.OpenComponent<MudTablePager>(99);
			pager.CloseComponent();
		}));
		builder.CloseComponent();
	}

	private static void AddHeaderCell(RenderTreeBuilder builder, int sequence, string title)
	{
		builder.OpenComponent<MudTh>(sequence);
		// The inner fragment is a separate builder scope, so its sequence can restart at 0.
		builder.AddAttribute(sequence + 1, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, title)));
		builder.CloseComponent();
	}

	/// <summary>
	/// The value is boxed as object, and AddContent renders its text form, so Id and Price show as
	/// plain strings.
	/// </summary>
	private void AddCell(RenderTreeBuilder builder, int sequence, HousingDto item, string label, object value)
	{
		builder.OpenComponent<MudTd>(sequence);
		builder.AddAttribute(sequence + 1, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenView(item.Id)));
		builder.AddAttribute(sequence + 2, "DataLabel", label);
		builder.AddAttribute(sequence + 3, "ChildContent", (RenderFragment)(cell => cell.AddContent(0, value)));
		builder.CloseComponent();
	}

	protected override async Task OnInitializedAsync()
	{
		// A non-success status leaves Elements as the empty list.
		var response = await httpClient.GetAsync("https://localhost:7010/api/housings");
		if (response.IsSuccessStatusCode) {
			Elements = await response.Content.ReadFromJsonAsync<List<HousingDto>>();

		}
	}
	private bool FilterFunc1(HousingDto element) => FilterFunc(element, searchString1);

	/// <summary>
	/// A null, empty or whitespace search matches every row; otherwise it is a case-insensitive
	/// substring test on BrandName and then Name, so "vil" matches a Name of "Villa".
	/// </summary>
	private bool FilterFunc(HousingDto element, string searchString)
	{
		if (string.IsNullOrWhiteSpace(searchString))
			return true;
		if (element.BrandName.Contains(searchString, StringComparison.OrdinalIgnoreCase))
			return true;		
		if (element.Name.Contains(searchString, StringComparison.OrdinalIgnoreCase))
			return true;		
		return false;
	}
	private void AddPage() { 
		navigate.NavigateTo("housings/add");
	}
	/// <summary>
	/// The dialog is shown without awaiting its result, so nothing on this page reacts when it
	/// closes.
	/// </summary>
	private void OpenView(int id)
	{
		DialogParameters<View> parameters = new DialogParameters<View>();
		// The typed Add takes id.ToString(), so View's Id parameter is a string.
		parameters.Add(x => x.Id, id.ToString());
		var options=new DialogOptions { CloseButton=true,MaxWidth=MaxWidth.Medium,FullWidth= true };
		DialogService.Show<View>("Housing details",parameters,options);
	}
	private void OpenEditPage(int id) { 
		navigate.NavigateTo($"housings/edit/{id}");
	}
	/// <summary>
	/// Only a result that is not canceled goes on to the HTTP call.
	/// </summary>
	private async void Delete(int id) {
		DialogOptions options = new DialogOptions { BackgroundClass="body" };
		var dialog = DialogService.Show<YesNo>("Delete",options);
		var result = await dialog.Result;
		if (!result.Canceled)
		{
			HttpResponseMessage response;
			// A failed request shows an error and returns before Elements is changed.
			try
			{
				response = await httpClient.DeleteAsync("https://localhost:7010/api/housings/"+id);
			}
			catch (Exception)
			{
				Snackbar.Add("Some problem with the server", Severity.Error);
				return;
			}
			if (response.IsSuccessStatusCode)
			{
				Snackbar.Add("Housing successfully deleted!", Severity.Success);
				// The row is removed from the local list instead of reloading; StateHasChanged is
				// needed because this code runs after awaits, outside a render cycle.
				Elements.RemoveAll(i=>i.Id== id);
				StateHasChanged();
			}
			else if (response.StatusCode == HttpStatusCode.NotFound) {
				// A 404 means the housing is already gone, so the row is removed here as well.
				Snackbar.Add("Housing not found!", Severity.Warning);
				Elements.RemoveAll(i=>i.Id== id);
				StateHasChanged();
				navigate.NavigateTo("/housings");
			}
			else
			{
				// For any other status code the list is left unchanged.
				Snackbar.Add("Some problem with the server", Severity.Error);
				navigate.NavigateTo("/housings");
			}
		}
	}
}
