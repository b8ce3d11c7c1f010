/*
 * Renders a centred card form for a new power supply and posts it as JSON when Save is clicked.
 * Each text field is bound two ways to one AddPowerSuppliesDto held in a field: the render reads
 * its properties, and every ValueChanged callback writes the new value straight back. Because of
 * this, Save sends whatever was typed last without a separate collect step. Save reports the HTTP
 * outcome through the snackbar and only a success leaves for the list, through Cancel. Failures
 * keep the page and its typed values in place, and Cancel alone leaves without saving.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using CYDAREL.Admin.Models.PowerSuppliesDTOs;

namespace CYDAREL.Admin.Pages.PowerSuppliesPages
{
    /// <summary>
    /// The route has no parameters. Each navigation here creates a new component instance, so the
    /// form starts from a fresh DTO.
    /// </summary>
    [Route("/powersupplies/add")]
    public class Add : ComponentBase
    {
        /// <summary>
        /// The framework sets injected services before any lifecycle method or render runs, so Save
        /// and Cancel use them directly.
        /// </summary>
        [Inject]
        private ISnackbar Snackbar { get; set; }

        [Inject]
        private HttpClient httpClient { get; set; }

        [Inject]
        private NavigationManager navigation { get; set; }

        /// <summary>
        /// This instance is the form's only state. The render reads from it, the field callbacks
        /// write into it, and Save serialises it. Until the user types, it holds whatever defaults
        /// the DTO type gives.
        /// </summary>
        private AddPowerSuppliesDto powersupplies = new AddPowerSuppliesDto();

        private List<string> errors = new List<string>();

        /// <summary>
        /// Builds the page as a render tree. Each integer argument is a sequence number that the
        /// Blazor diff uses to match frames between renders, so the numbers must stay unique and
        /// rise in code order through all the nested fragments. Each lambda is a RenderFragment
        /// passed as the enclosing component's ChildContent. Every OpenComponent needs a matching
        /// CloseComponent on the same builder, or the tree is malformed.
        /// </summary>
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            __builder.OpenComponent<MudGrid>(0);
            __builder.AddAttribute(1, "ChildContent", (RenderFragment)(__builder2 =>
            {
                // The grid has 12 columns and the items take 2 + 8 + 2 of them, so the empty items
                // on either side centre the 8-wide card item.
                __builder2.OpenComponent<MudItem>(2);
                __builder2.AddComponentParameter(3, "xs", 2);
                __builder2.CloseComponent();
                // Whitespace text kept between sibling components; it renders as plain whitespace
                // and carries no data.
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
                            __builder5.AddMarkupContent(14, "<h3>Add new Power Supply</h3>");
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(15, "\r\n            ");
                        __builder4.OpenComponent<MudCardContent>(16);
                        __builder4.AddAttribute(17, "ChildContent", (RenderFragment)(__builder5 =>
                        {
                            __builder5.OpenComponent<MudTextField<string>>(18);
                            __builder5.AddComponentParameter(19, "Label", "Name");
                            __builder5.AddComponentParameter(20, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(21, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(22, "Class", "mt-4");
                            // Value shows the DTO's current Name on each render.
                            __builder5.AddComponentParameter(23, "Value", powersupplies.Name);
                            // The callback stores each new value into the DTO. Its receiver is
                            // this component, so the component re-renders after every change and
                            // Value then reflects the stored text.
                            __builder5.AddComponentParameter(24, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Name = __value, powersupplies.Name)));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(25, "\r\n                ");
                            __builder5.OpenComponent<MudTextField<string>>(26);
                            __builder5.AddComponentParameter(27, "Label", "Brand name");
                            __builder5.AddComponentParameter(28, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(29, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(30, "Class", "mt-4");
                            __builder5.AddComponentParameter(31, "Value", powersupplies.BrandName);
                            __builder5.AddComponentParameter(32, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.BrandName = __value, powersupplies.BrandName)));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(33, "\r\n                ");
                            // The field is typed as double, so MudTextField converts the typed
                            // text to a number before ValueChanged passes it on. Price is
                            // therefore sent as a JSON number, not a string.
                            __builder5.OpenComponent<MudTextField<double>>(34);
                            __builder5.AddComponentParameter(35, "Label", "Price");
                            __builder5.AddComponentParameter(36, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(37, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(38, "Class", "mt-4");
                            __builder5.AddComponentParameter(39, "Value", powersupplies.Price);
                            __builder5.AddComponentParameter(40, "ValueChanged", EventCallback.Factory.Create<double>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Price = __value, powersupplies.Price)));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(41, "\r\n                ");
                            __builder5.OpenComponent<MudTextField<string>>(42);
                            __builder5.AddComponentParameter(43, "Label", "Dimensions");
                            __builder5.AddComponentParameter(44, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(45, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(46, "Class", "mt-4");
                            __builder5.AddComponentParameter(47, "Value", powersupplies.Dimensions);
                            __builder5.AddComponentParameter(48, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Dimensions = __value, powersupplies.Dimensions)));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(49, "\r\n                ");
                            __builder5.OpenComponent<MudTextField<string>>(50);
                            __builder5.AddComponentParameter(51, "Label", "Form Factor");
                            __builder5.AddComponentParameter(52, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(53, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(54, "Class", "mt-4");
                            __builder5.AddComponentParameter(55, "Value", powersupplies.Form_factor);
                            __builder5.AddComponentParameter(56, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Form_factor = __value, powersupplies.Form_factor)));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(57, "\r\n                ");
                            __builder5.OpenComponent<MudTextField<string>>(58);
                            __builder5.AddComponentParameter(59, "Label", "Security Technologies");
                            __builder5.AddComponentParameter(60, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(61, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(62, "Class", "mt-4");
                            __builder5.AddComponentParameter(63, "Value", powersupplies.Security_technologies);
                            __builder5.AddComponentParameter(64, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Security_technologies = __value, powersupplies.Security_technologies)));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(65, "\r\n                ");
                            __builder5.OpenComponent<MudTextField<string>>(66);
                            __builder5.AddComponentParameter(67, "Label", "Certificate");
                            __builder5.AddComponentParameter(68, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(69, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(70, "Class", "mt-4");
                            __builder5.AddComponentParameter(71, "Value", powersupplies.Certificate);
                            __builder5.AddComponentParameter(72, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Certificate = __value, powersupplies.Certificate)));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(73, "\r\n                ");
                            __builder5.OpenComponent<MudTextField<string>>(74);
                            __builder5.AddComponentParameter(75, "Label", "Power");
                            __builder5.AddComponentParameter(76, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(77, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(78, "Class", "mt-4");
                            __builder5.AddComponentParameter(79, "Value", powersupplies.Power);
                            __builder5.AddComponentParameter(80, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Power = __value, powersupplies.Power)));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(81, "\r\n                ");
                            __builder5.OpenComponent<MudTextField<string>>(82);
                            // Lines set to 5 makes Description a multi-line text area of five
                            // rows, unlike the single-line fields above it.
                            __builder5.AddComponentParameter(83, "Lines", 5);
                            __builder5.AddComponentParameter(84, "Label", "Description");
                            __builder5.AddComponentParameter(85, "Variant", Variant.Outlined);
                            __builder5.AddComponentParameter(86, "Margin", Margin.Dense);
                            __builder5.AddComponentParameter(87, "Class", "mt-4");
                            __builder5.AddComponentParameter(88, "Value", powersupplies.Description);
                            __builder5.AddComponentParameter(89, "ValueChanged", EventCallback.Factory.Create<string>(this, Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => powersupplies.Description = __value, powersupplies.Description)));
                            __builder5.CloseComponent();
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(90, "\r\n            ");
                        __builder4.OpenComponent<MudCardActions>(91);
                        __builder4.AddComponentParameter(92, "Class", "d-flex justify-center");
                        __builder4.AddAttribute(93, "ChildContent", (RenderFragment)(__builder5 =>
                        {
                            __builder5.OpenComponent<MudButton>(94);
                            // Blazor matches component parameter names without regard to case, so
                            // onclick reaches the button's OnClick. Wrapping Cancel in an
                            // EventCallback with this component as receiver re-renders the
                            // component after the handler returns.
                            __builder5.AddComponentParameter(95, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(Cancel)));
                            __builder5.AddComponentParameter(96, "Variant", Variant.Filled);
                            __builder5.AddAttribute(97, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                __builder6.AddContent(98, "Cancel");
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(99, "\r\n                ");
                            __builder5.OpenComponent<MudButton>(100);
                            // Save is passed as an Action, so the callback regards it as finished
                            // once Save reaches its first await. The re-render that follows the
                            // click happens before the response arrives.
                            __builder5.AddComponentParameter(101, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, new Action(Save)));
                            // ms-2 adds start-side margin so Save stands apart from Cancel.
                            __builder5.AddComponentParameter(102, "Class", "ms-2");
                            __builder5.AddComponentParameter(103, "Variant", Variant.Filled);
                            __builder5.AddComponentParameter(104, "Color", Color.Primary);
                            __builder5.AddAttribute(105, "ChildContent", (RenderFragment)(__builder6 =>
                            {
                                __builder6.AddContent(106, "Save");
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
                __builder2.AddMarkupContent(107, "\r\n    ");
                __builder2.OpenComponent<MudItem>(108);
                __builder2.AddComponentParameter(109, "xs", 2);
                __builder2.CloseComponent();
            }
            ));
            __builder.CloseComponent();
        }

        /// <summary>
        /// Shared by the Cancel button and by a successful Save, so changing its target changes
        /// where both go.
        /// </summary>
        private void Cancel()
        {
            // Navigating within the app replaces this page, so the component and its DTO are
            // discarded along with any values typed but not saved.
            navigation.NavigateTo("/powersupplies");
        }

        /// <summary>
        /// Runs from the Save button's click callback, so the request is fire-and-forget from the
        /// renderer's point of view. Nothing here awaits it beyond this method; a failed request
        /// is reported as a server problem. Only success ends in Cancel(), so after a failure the
        /// form stays for another try.
        /// </summary>
        private async void Save()
        {
            // Serialises the whole DTO with Newtonsoft.Json defaults, so the JSON property names
            // match the DTO's property names as declared, for example Form_factor and BrandName.
            // The body is UTF-8 with the application/json content type.
            var json = new StringContent(JsonConvert.SerializeObject(powersupplies), Encoding.UTF8, "application/json");
            HttpResponseMessage response;
            // Only transport failures, such as an unreachable host or a timeout, throw here. HTTP
            // error statuses come back as an ordinary response and are handled by the branches
            // below.
            try
            {
                response = await httpClient.PostAsync("https://localhost:7010/api/powersupplies", json);
            }
            catch (Exception)
            {
                Snackbar.Add("Some problem with the server", Severity.Error);
                // The return is needed because response is left unassigned when PostAsync throws.
                return;
            }

            // IsSuccessStatusCode covers the whole 200–299 range, so a 201 Created counts as
            // success just as a 200 OK does.
            if (response.IsSuccessStatusCode)
            {
                Snackbar.Add("power supply added successfully!", Severity.Success);
                Cancel();
            }
            else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
            {
                // Only exactly 400 gets this warning. Other client errors such as 404 or 409 fall
                // through to the server-problem message below.
                Snackbar.Add("Informations isn't valid", Severity.Warning);
                // On 400 the page stays, so the values typed into the form are kept for
                // correction.
            }
            else
            {
                // Reached for any status outside 200–299 other than 400, for example 401 or 500.
                Snackbar.Add("Some problem with the server", Severity.Error);
                // Also stays, so the form is kept after a server error.
            }
        }
    }
}
