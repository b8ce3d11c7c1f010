/*
 * Loads one power supply by the route Id, copies it into an editable UpdatePowerSuppliesDto, and
 * renders a bound form like the add page's. The edited object is sent with PUT when Save is
 * clicked. The DTO field is shared by the loader, the field bindings and Save: OnInitializedAsync
 * replaces it, the callbacks change it, and Save serialises it. A failed load shows an error and
 * returns to the list. Save leaves for the list on success or 404, and stays on 400 or any other
 * failure so the edits are kept.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text;
using System.Threading.Tasks;
using CYDAREL.Admin.Models.PowerSuppliesDTOs;

namespace CYDAREL.Admin.Pages.PowerSuppliesPages
{
    /// <summary>
    /// {Id} has no route constraint, so any single path segment matches and reaches Id as text. For
    /// example, /powersupplies/edit/42 gives Id "42".
    /// </summary>
    [Route("/powersupplies/edit/{Id}")]
    public class Edit : ComponentBase
    {
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private NavigationManager navigation { get; set; }

        /// <summary>
        /// Filled from the route segment before OnInitializedAsync runs. It is read only to build
        /// the GET address; Save sends the record's identity from the DTO body instead.
        /// </summary>
        [Parameter]
        public string Id { get; set; }     

        /// <summary>
        /// Starts as an empty instance and is replaced as a whole when the load succeeds. The form
        /// renders this blank instance until then.
        /// </summary>
        private UpdatePowerSuppliesDto powersupplies = new UpdatePowerSuppliesDto();

        /// <summary>
        /// Blazor renders once when this method first awaits and again after it completes, so the
        /// form briefly shows blank values before the loaded ones. The method runs once per
        /// component instance, not on each later parameter change.
        /// </summary>
        protected override async Task OnInitializedAsync()
        {
            HttpResponseMessage response;
            try
            {
                // The Id text is appended to the collection path, so Id "42" requests the item
                // path ending in /42.
                response = await httpClient.GetAsync("https://localhost:7010/api/powersupplies/" + Id);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                // Leaves for the list at once. The return is needed because response is unassigned
                // after the throw.
                Cancel();
                return;
            }
            // On any non-success status the error is shown and the page returns to the list, so
            // the blank form is never saved.
            if (response.IsSuccessStatusCode)
            {
                // ReadFromJsonAsync uses System.Text.Json web defaults, which match property names
                // without regard to case, so a camelCase field such as brandName fills BrandName.
                var NewPowerSupplies = await response.Content.ReadFromJsonAsync<PowerSuppliesDto>();
                // Copies each field from the read model into the update model. The Id copied here
                // is the only identity Save later sends. A property added to both DTOs must also
                // be copied here, or a save will send it with its default value.
                powersupplies = new UpdatePowerSuppliesDto
                {
                    Id = NewPowerSupplies.Id,
                    Name = NewPowerSupplies.Name,
                    BrandName = NewPowerSupplies.BrandName,
                    Price = NewPowerSupplies.Price,
                    Dimensions = NewPowerSupplies.Dimensions,
                    Certificate = NewPowerSupplies.Certificate,
                    Form_factor = NewPowerSupplies.Form_factor,
                    Power = NewPowerSupplies.Power,
                    Security_technologies = NewPowerSupplies.Security_technologies,
                    Description = NewPowerSupplies.Description
                };
            }
            else
            {
                // The status enum formats by name, so the message reads for example "Status code:
                // NotFound" or "Status code: InternalServerError", not a number.
                Snackbar.Add($"Failed to load power supply. Status code: {response.StatusCode}", Severity.Error);
                Cancel();
            }
        }

        /// <summary>
        /// Uses the same centred 2 + 8 + 2 grid as the add page. Here the first eight fields sit
        /// inside a nested MudGrid and MudItem, with Description after that inner grid. Sequence
        /// numbers run on through the nested fragments and must stay unique and rising in code
        /// order so the diff can match frames.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudGrid>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(__builder2 =>
            {
                __builder2.OpenComponent<MudItem>(2);
                __builder2.AddComponentParameter(3, "xs", 2);
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(4, "\r\n    ");
                __builder2.OpenComponent<MudItem>(5);
                __builder2.AddComponentParameter(6, "xs", 8);
                __builder2.AddAttribute(7, "ChildContent", (RenderFragment)(__builder3 =>
                {
                    __builder3.OpenComponent<MudCard>(8);
                    __builder3.AddComponentParameter(9, "Class", "mt-4");
                    __builder3.AddAttribute(10, "ChildContent", (RenderFragment)(__builder4 =>
                    {
                        __builder4.OpenComponent<MudCardHeader>(11);
                        __builder4.AddComponentParameter(12, "Class", "d-flex justify-center");
                        __builder4.AddAttribute(13, "ChildContent", (RenderFragment)(__builder5 =>
                        {
                            __builder5.AddMarkupContent(14, "<h3>Edit this Power Supply</h3>");
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(15, "\r\n            ");
                        __builder4.OpenComponent<MudCardContent>(16);
                        __builder4.AddAttribute(17, "ChildContent", (RenderFragment)(__builder5 =>
                        {
                            __builder5.OpenComponent<MudGrid>(18);
                            __builder5.AddAttribute(19, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                __builder6.OpenComponent<MudItem>(20);
                                __builder6.AddAttribute(21, "ChildContent", (RenderFragment)(__builder7 =>
                                {
                                    __builder7.OpenComponent<MudTextField<string>>(22);
                                    __builder7.AddComponentParameter(23, "Label", "Name");
                                    __builder7.AddComponentParameter(24, "Variant", Variant.Outlined);
                                    __builder7.AddComponentParameter(25, "Margin", Margin.Dense);
                                    __builder7.AddComponentParameter(26, "Class", "mt-4");
                                    // Value is read from the DTO field on each render, so after
                                    // the load replaces powersupplies the next render shows the
                                    // loaded Name.
                                    __builder7.AddComponentParameter(27, "Value", powersupplies.Name);
                                    // The lambda looks up the powersupplies field when it runs, so
                                    // it always writes into the current instance, not the blank
                                    // one that existed at first render.
                                    __builder7.AddComponentParameter(28, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Name = __value, powersupplies.Name)));
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(29, "\r\n                        ");
                                    __builder7.OpenComponent<MudTextField<string>>(30);
                                    __builder7.AddComponentParameter(31, "Label", "Brand name");
                                    __builder7.AddComponentParameter(32, "Variant", Variant.Outlined);
                                    __builder7.AddComponentParameter(33, "Margin", Margin.Dense);
                                    __builder7.AddComponentParameter(34, "Class", "mt-4");
                                    __builder7.AddComponentParameter(35, "Value", powersupplies.BrandName);
                                    __builder7.AddComponentParameter(36, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.BrandName = __value, powersupplies.BrandName)));
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(37, "\r\n                        ");
                                    // The field is typed as double, so typed text is converted to
                                    // a number before it reaches Price, and Price is sent as a
                                    // JSON number.
                                    __builder7.OpenComponent<MudTextField<double>>(38);
                                    __builder7.AddComponentParameter(39, "Label", "Price");
                                    __builder7.AddComponentParameter(40, "Variant", Variant.Outlined);
                                    __builder7.AddComponentParameter(41, "Margin", Margin.Dense);
                                    __builder7.AddComponentParameter(42, "Class", "mt-4");
                                    __builder7.AddComponentParameter(43, "Value", powersupplies.Price);
                                    __builder7.AddComponentParameter(44, "ValueChanged", EventCallback.Factory.Create<double>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Price = __value, powersupplies.Price)));
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(45, "\r\n                        ");
                                    __builder7.OpenComponent<MudTextField<string>>(46);
                                    __builder7.AddComponentParameter(47, "Label", "Dimensions");
                                    __builder7.AddComponentParameter(48, "Variant", Variant.Outlined);
                                    __builder7.AddComponentParameter(49, "Margin", Margin.Dense);
                                    __builder7.AddComponentParameter(50, "Class", "mt-4");
                                    __builder7.AddComponentParameter(51, "Value", powersupplies.Dimensions);
                                    __builder7.AddComponentParameter(52, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Dimensions = __value, powersupplies.Dimensions)));
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(53, "\r\n                        ");
                                    __builder7.OpenComponent<MudTextField<string>>(54);
                                    __builder7.AddComponentParameter(55, "Label", "Form Factor");
                                    __builder7.AddComponentParameter(56, "Variant", Variant.Outlined);
                                    __builder7.AddComponentParameter(57, "Margin", Margin.Dense);
                                    __builder7.AddComponentParameter(58, "Class", "mt-4");
                                    __builder7.AddComponentParameter(59, "Value", powersupplies.Form_factor);
                                    __builder7.AddComponentParameter(60, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Form_factor = __value, powersupplies.Form_factor)));
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(61, "\r\n                        ");
                                    __builder7.OpenComponent<MudTextField<string>>(62);
                                    __builder7.AddComponentParameter(63, "Label", "Security Technologies");
                                    __builder7.AddComponentParameter(64, "Variant", Variant.Outlined);
                                    __builder7.AddComponentParameter(65, "Margin", Margin.Dense);
                                    __builder7.AddComponentParameter(66, "Class", "mt-4");
                                    __builder7.AddComponentParameter(67, "Value", powersupplies.Security_technologies);
                                    __builder7.AddComponentParameter(68, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Security_technologies = __value, powersupplies.Security_technologies)));
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(69, "\r\n                        ");
                                    __builder7.OpenComponent<MudTextField<string>>(70);
                                    __builder7.AddComponentParameter(71, "Label", "Certificate");
                                    __builder7.AddComponentParameter(72, "Variant", Variant.Outlined);
                                    __builder7.AddComponentParameter(73, "Margin", Margin.Dense);
                                    __builder7.AddComponentParameter(74, "Class", "mt-4");
                                    __builder7.AddComponentParameter(75, "Value", powersupplies.Certificate);
                                    __builder7.AddComponentParameter(76, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Certificate = __value, powersupplies.Certificate)));
                                    __builder7.CloseComponent();
                                    __builder7.AddMarkupContent(77, "\r\n                        ");
                                    __builder7.OpenComponent<MudTextField<string>>(78);
                                    __builder7.AddComponentParameter(79, "Label", "Power");
                                    __builder7.AddComponentParameter(80, "Variant", Variant.Outlined);
                                    __builder7.AddComponentParameter(81, "Margin", Margin.Dense);
                                    __builder7.AddComponentParameter(82, "Class", "mt-4");
                                    __builder7.AddComponentParameter(83, "Value", powersupplies.Power);
                                    __builder7.AddComponentParameter(84, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Power = __value, powersupplies.Power)));
                                    __builder7.CloseComponent();
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(85, "\r\n                ");
                            __builder5.OpenComponent<MudTextField<string>>(86);
                            // Lines set to 5 gives Description a five-row text area. It sits
                            // outside the inner grid, below the eight single-line fields.
                            __builder5.AddComponentParameter(87, "Lines", 5);
                            __builder5.AddComponentParameter(88, "Label", "Description");
                            __builder5.AddComponentParameter(89, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(90, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(91, "Class", "mt-4");
                            __builder5.AddComponentParameter(92, "Value", powersupplies.Description);
                            __builder5.AddComponentParameter(93, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Description = __value, powersupplies.Description)));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(94, "\r\n            ");
                        __builder4.OpenComponent<MudCardActions>(95);
                        __builder4.AddComponentParameter(96, "Class", "d-flex justify-center");
                        __builder4.AddAttribute(97, "ChildContent", (RenderFragment)(__builder5 =>
                        {
                            __builder5.OpenComponent<MudButton>(98);
                            // Parameter names match without regard to case, so onclick binds the
                            // button's OnClick. Because the receiver is this component, it
                            // re-renders after Cancel returns.
                            __builder5.AddComponentParameter(99, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(Cancel)));
                            __builder5.AddComponentParameter(100, "Variant", Variant.Filled);
                            __builder5.AddAttribute(101, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                __builder6.AddContent(102, "Cancel");
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(103, "\r\n                ");
                            __builder5.OpenComponent<MudButton>(104);
                            // Save is wrapped as an Action, so the click callback sees it finish
                            // at its first await, before the PUT response arrives.
                            __builder5.AddComponentParameter(105, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(Save)));
                            __builder5.AddComponentParameter(106, "Class", "ms-2");
                            __builder5.AddComponentParameter(107, "Variant", Variant.Filled);
                            __builder5.AddComponentParameter(108, "Color", Color.Primary);
                            __builder5.AddAttribute(109, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                __builder6.AddContent(110, "Save");
                            }
                            ));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                    }
                    ));
                    __builder3.CloseComponent();
                }
                ));
                __builder2.CloseComponent();
                __builder2.AddMarkupContent(111, "\r\n    ");
                __builder2.OpenComponent<MudItem>(112);
                __builder2.AddComponentParameter(113, "xs", 2);
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Shared by the Cancel button, and by Save after success or not-found.
        /// </summary>
        private void Cancel()
        {
            // Navigating to the list replaces this page, which discards the component and any
            // unsaved edits in the DTO.
            navigation.NavigateTo("/powersupplies");
        }

        /// <summary>
        /// Like Add.Save, it is async void, called from a click callback. It leaves the page after
        /// success or not-found; a failed request is reported as a server problem.
        /// </summary>
        private async void Save()
        {
            // Serialises the whole update DTO, including the Id copied at load, using
            // Newtonsoft.Json defaults. Property names go out exactly as declared in the DTO.
            var json = new StringContent(JsonConvert.SerializeObject(powersupplies), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            try
            {
                // The PUT goes to the collection path with no Id in the URL; the only identity in
                // the request is the Id inside the JSON body.
                response = await httpClient.PutAsync("https://localhost:7010/api/powersupplies", json);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                // The return is needed because response is unassigned when PutAsync throws.
                return;
            }

            // Any status from 200 to 299 counts as success, so a 204 No Content with an empty body
            // is treated the same as a 200.
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("power supply updated successfully!", Severity.Success);
                Cancel();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
            {
                // A 404 sends the user back to the list just as success does, so the edits on the
                // form are dropped.
                Snackbar.Add("power supply not found. Please try again!", Severity.Warning);
                Cancel();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // Only exactly 400 gets this warning. Other 4xx statuses apart from 404 reach the
                // general message below.
                Snackbar.Add("Informations isn't valid", Severity.Warning);
                // Stays on 400, so the edited values are kept for another try.
            }
            else
            {
                // Covers any status not handled above, such as 401, 409 or 500.
                Snackbar.Add("Some problem with the server", Severity.Error);
                // Stays after a server error too, keeping unsaved edits.
            }
        }
    }
}
