/*
 * Edit form for a single laptop, reached through the route with its Id. OnInitializedAsync fetches
 * the laptop by that Id and copies every field into the UpdateLaptopDto held in laptop.
 * BuildRenderTree draws a card whose text fields are two-way bound to that object's properties, so
 * typing changes laptop directly. Blazor renders once while the fetch is still awaiting, showing
 * the empty DTO, and again when it finishes. Save sends the whole edited object in one PUT and
 * reports the outcome by snackbar, and Cancel returns to the laptop list.
 */
#pragma warning disable 1591

namespace CYDAREL.Admin.Pages.LaptopPages
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Json;
    using System.Text;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Forms;
    using Microsoft.AspNetCore.Components.Routing;
    using Microsoft.AspNetCore.Components.Web;
    using Microsoft.AspNetCore.Components.Web.Virtualization;
    using Microsoft.AspNetCore.Components.WebAssembly.Http;
    using Microsoft.JSInterop;
    using MudBlazor;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using CYDAREL.Admin;
    using CYDAREL.Admin.Models.LaptopDTOs;

    /// <summary>
    /// The {Id} segment binds by name to the string Id parameter, which OnInitializedAsync places
    /// into the API URL.
    /// </summary>
    [global::Microsoft.AspNetCore.Components.RouteAttribute("/laptops/edit/{Id}")]
    public class Edit : global::Microsoft.AspNetCore.Components.ComponentBase
    {
        #pragma warning disable 1998
        /// <summary>
        /// Builds the whole page as a render tree: a three-item MudGrid whose middle item holds a
        /// MudCard with a header, a content area of bound text fields, and a Cancel/Save action
        /// row. The integer passed with each frame is a sequence number that Blazor's diff uses to
        /// match frames between renders; each call site keeps its own fixed number in increasing
        /// order, so changing or reusing one makes the diff pair the wrong frames.
        /// </summary>
        protected override void BuildRenderTree(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            // The grid's items use xs widths 2, 8 and 2, which fill MudBlazor's 12-unit row and
            // leave the card centered between two empty margins at every screen size.
            __builder.OpenComponent<global::MudBlazor.MudGrid>(0);
            __builder.AddAttribute(1, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                // Left spacer item with no content.
                __builder2.OpenComponent<global::MudBlazor.MudItem>(2);
                __builder2.AddComponentParameter(3, "xs", 2);
                __builder2.CloseComponent();
                // These markup strings only insert line breaks and indentation as text between
                // sibling components.
                __builder2.AddMarkupContent(4, "\r\n    ");
                __builder2.OpenComponent<global::MudBlazor.MudItem>(5);
                __builder2.AddComponentParameter(6, "xs", 8);
                __builder2.AddAttribute(7, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    // The "mt-4" class adds top margin above the card.
                    __builder3.OpenComponent<global::MudBlazor.MudCard>(8);
                    __builder3.AddComponentParameter(9, "Class", "mt-4");
                    __builder3.AddAttribute(10, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder4) => {
                        // The header centers its title with flex utility classes.
                        __builder4.OpenComponent<global::MudBlazor.MudCardHeader>(11);
                        __builder4.AddComponentParameter(12, "Class", "d-flex justify-center");
                        __builder4.AddAttribute(13, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            // The heading is fixed markup and shows no laptop data.
                            __builder5.AddMarkupContent(14, "<h3>Edit this Laptop</h3>");
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(15, "\r\n            ");
                        // Content area: a nested two-column grid of short fields, then the
                        // Description field below it.
                        __builder4.OpenComponent<global::MudBlazor.MudCardContent>(16);
                        __builder4.AddAttribute(17, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<global::MudBlazor.MudGrid>(18);
                            __builder5.AddAttribute(19, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                // Left column, xs 6 or half the nested row: name, brand, price,
                                // processor, RAM and storage.
                                __builder6.OpenComponent<global::MudBlazor.MudItem>(20);
                                __builder6.AddComponentParameter(21, "xs", 6);
                                __builder6.AddAttribute(22, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                    // Each field call passes the builder, then sequence numbers
                                    // paired with the label, the outlined variant, dense margin,
                                    // the "mt-4" class, the current value from laptop, and a
                                    // callback whose lambda writes the new value back into that
                                    // same property; the value and setter pair is the two-way
                                    // binding. The callback is created with this as receiver, so
                                    // after it runs the component re-renders.
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_0(__builder7, 23, 24, "Name"
                                    , 25
                                    , MudBlazor.Variant.Outlined
                                    , 26
                                    , MudBlazor.Margin.Dense
                                    , 27
                                    , "mt-4"
                                    , 28
                                    , laptop.Name
                                    , 29, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.Name = __value
                                    , laptop.Name)));
                                    __builder7.AddMarkupContent(30, "\r\n                        ");
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_1(__builder7, 31, 32, "Brand name"
                                    , 33
                                    , MudBlazor.Variant.Outlined
                                    , 34
                                    , MudBlazor.Margin.Dense
                                    , 35
                                    , "mt-4"
                                    , 36
                                    , laptop.BrandName
                                    , 37, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.BrandName = __value
                                    , laptop.BrandName)));
                                    __builder7.AddMarkupContent(38, "\r\n                        ");
                                    // Price's callback is created for double, unlike the string
                                    // fields around it, so this field is bound to a numeric value.
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_2(__builder7, 39, 40, "Price"
                                    , 41
                                    , MudBlazor.Variant.Outlined
                                    , 42
                                    , MudBlazor.Margin.Dense
                                    , 43
                                    , "mt-4"
                                    , 44
                                    , laptop.Price
                                    , 45, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.Double>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.Price = __value
                                    , laptop.Price)));
                                    __builder7.AddMarkupContent(46, "\r\n                        ");
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_3(__builder7, 47, 48, "Processor"
                                    , 49
                                    , MudBlazor.Variant.Outlined
                                    , 50
                                    , MudBlazor.Margin.Dense
                                    , 51
                                    , "mt-4"
                                    , 52
                                    , laptop.Processor
                                    , 53, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.Processor = __value
                                    , laptop.Processor)));
                                    __builder7.AddMarkupContent(54, "\r\n                        ");
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_4(__builder7, 55, 56, "RAM"
                                    , 57
                                    , MudBlazor.Variant.Outlined
                                    , 58
                                    , MudBlazor.Margin.Dense
                                    , 59
                                    , "mt-4"
                                    , 60
                                    , laptop.RAM
                                    , 61, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.RAM = __value
                                    , laptop.RAM)));
                                    __builder7.AddMarkupContent(62, "\r\n                        ");
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_5(__builder7, 63, 64, "Storage"
                                    , 65
                                    , MudBlazor.Variant.Outlined
                                    , 66
                                    , MudBlazor.Margin.Dense
                                    , 67
                                    , "mt-4"
                                    , 68
                                    , laptop.Storage
                                    , 69, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.Storage = __value
                                    , laptop.Storage)));
                                }
                                ));
                                __builder6.CloseComponent();
                                __builder6.AddMarkupContent(70, "\r\n                    ");
                                // Right column, also xs 6: video card, screen, extra, Wi-fi and
                                // RTX or AMD.
                                __builder6.OpenComponent<global::MudBlazor.MudItem>(71);
                                __builder6.AddComponentParameter(72, "xs", 6);
                                __builder6.AddAttribute(73, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder7) => {
                                    // Same pattern as the left column: label, shared style
                                    // arguments, current value and a setter back into laptop.
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_6(__builder7, 74, 75, "Video card"
                                    , 76
                                    , MudBlazor.Variant.Outlined
                                    , 77
                                    , MudBlazor.Margin.Dense
                                    , 78
                                    , "mt-4"
                                    , 79
                                    , laptop.Video_card
                                    , 80, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.Video_card = __value
                                    , laptop.Video_card)));
                                    __builder7.AddMarkupContent(81, "\r\n                        ");
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_7(__builder7, 82, 83, "Screen"
                                    , 84
                                    , MudBlazor.Variant.Outlined
                                    , 85
                                    , MudBlazor.Margin.Dense
                                    , 86
                                    , "mt-4"
                                    , 87
                                    , laptop.Screen
                                    , 88, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.Screen = __value
                                    , laptop.Screen)));
                                    __builder7.AddMarkupContent(89, "\r\n                        ");
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_8(__builder7, 90, 91, "Extra"
                                    , 92
                                    , MudBlazor.Variant.Outlined
                                    , 93
                                    , MudBlazor.Margin.Dense
                                    , 94
                                    , "mt-4"
                                    , 95
                                    , laptop.Extra
                                    , 96, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.Extra = __value
                                    , laptop.Extra)));
                                    __builder7.AddMarkupContent(97, "\r\n                        ");
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_9(__builder7, 98, 99, "Wi-fi"
                                    , 100
                                    , MudBlazor.Variant.Outlined
                                    , 101
                                    , MudBlazor.Margin.Dense
                                    , 102
                                    , "mt-4"
                                    , 103
                                    , laptop.Wi_Fi
                                    , 104, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.Wi_Fi = __value
                                    , laptop.Wi_Fi)));
                                    __builder7.AddMarkupContent(105, "\r\n                        ");
                                    __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_10(__builder7, 106, 107, "RTX or AMD"
                                    , 108
                                    , MudBlazor.Variant.Outlined
                                    , 109
                                    , MudBlazor.Margin.Dense
                                    , 110
                                    , "mt-4"
                                    , 111
                                    , laptop.RTX_or_AMD
                                    , 112, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.RTX_or_AMD = __value
                                    , laptop.RTX_or_AMD)));
                                }
                                ));
                                __builder6.CloseComponent();
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(113, "\r\n                ");
                            // Description comes after the nested grid closes, so it spans the card
                            // content instead of one column; its call takes one more argument, 5
                            // with its own sequence number, ahead of the label.
                            __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit.TypeInference.CreateMudTextField_11(__builder5, 114, 115, 5, 116, "Description"
                            , 117
                            , MudBlazor.Variant.Outlined
                            , 118
                            , MudBlazor.Margin.Dense
                            , 119
                            , "mt-4"
                            , 120
                            , laptop.Description
                            , 121, global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::System.String>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => laptop.Description = __value
                            , laptop.Description)));
                        }
                        ));
                        __builder4.CloseComponent();
                        __builder4.AddMarkupContent(122, "\r\n            ");
                        // Action row, centered like the header.
                        __builder4.OpenComponent<global::MudBlazor.MudCardActions>(123);
                        __builder4.AddComponentParameter(124, "Class", "d-flex justify-center");
                        __builder4.AddAttribute(125, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder5) => {
                            __builder5.OpenComponent<global::MudBlazor.MudButton>(126);
                            // Cancel is wrapped as a mouse-event callback with this as receiver;
                            // it navigates straight to the list without sending anything, so
                            // unsaved edits are dropped.
                            __builder5.AddComponentParameter(127, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Cancel));
                            __builder5.AddComponentParameter(128, "Variant", Variant.Filled);
                            __builder5.AddAttribute(129, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.AddContent(130, "Cancel");
                            }
                            ));
                            __builder5.CloseComponent();
                            __builder5.AddMarkupContent(131, "\r\n                ");
                            __builder5.OpenComponent<global::MudBlazor.MudButton>(132);
                            // Save is async void, so the callback sees a method that returns at
                            // its first await; the PUT outcome, the snackbar and any navigation
                            // happen later from within Save. The "ms-2" class spaces this button
                            // from Cancel.
                            __builder5.AddComponentParameter(133, "onclick", global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<global::Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, Save));
                            __builder5.AddComponentParameter(134, "Class", "ms-2");
                            __builder5.AddComponentParameter(135, "Variant", Variant.Filled);
                            // Color.Primary marks Save as the main action; Cancel keeps the
                            // default color.
                            __builder5.AddComponentParameter(136, "Color", Color.Primary);
                            __builder5.AddAttribute(137, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder6) => {
                                __builder6.AddContent(138, "Save");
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
                __builder2.AddMarkupContent(139, "\r\n    ");
                // Right spacer item balancing the left one.
                __builder2.OpenComponent<global::MudBlazor.MudItem>(140);
                __builder2.AddComponentParameter(141, "xs", 2);
                __builder2.CloseComponent();
            }
            ));
            // Each Open must be matched by a Close in the same builder scope; a missing or extra
            // CloseComponent breaks the nesting of every frame after it.
            __builder.CloseComponent();
        }
        #pragma warning restore 1998
      
    /// <summary>
    /// Filled by the router from the {Id} route segment.
    /// </summary>
    [Parameter]
    public string? Id { get; set; }

    /// <summary>
    /// Starts as an empty DTO so the bound fields have an object to read on the render before the
    /// fetch completes, and stays empty if the GET does not succeed.
    /// </summary>
    private Models.LaptopDTOs.UpdateLaptopDto laptop = new Models.LaptopDTOs.UpdateLaptopDto();

    /// <summary>
    /// Runs once when the page is created. On a success status it reads a LaptopDto and copies it
    /// into a new UpdateLaptopDto; any other status leaves laptop as it was and shows no message.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        // Id is interpolated as it stands; a null Id becomes an empty string, leaving the URL
        // ending in a slash.
        string URL = $"https://localhost:7010/api/laptops/{Id}";
        var response = await httpClient.GetAsync(URL);

        if (response.IsSuccessStatusCode)
        {
            var Retrived_laptop = await response.Content.ReadFromJsonAsync<Models.LaptopDTOs.LaptopDto>();

            // Assigning a new object to laptop makes the bound fields read the fetched values on
            // the next render. Id and ImageUrls are copied although no field shows them: the PUT
            // URL carries no id, so the Id in the body identifies the record, and ImageUrls
            // travels back with the rest of the object in the update.
            laptop = new Models.LaptopDTOs.UpdateLaptopDto
                {
                    Id = Retrived_laptop.Id,
                    Name = Retrived_laptop.Name,
                    Price = Retrived_laptop.Price,
                    Description = Retrived_laptop.Description,
                    BrandName = Retrived_laptop.BrandName,
                    Processor = Retrived_laptop.Processor,
                    RAM = Retrived_laptop.RAM,
                    Storage = Retrived_laptop.Storage,
                    Video_card = Retrived_laptop.Video_card,
                    Screen = Retrived_laptop.Screen,
                    Extra = Retrived_laptop.Extra,
                    Wi_Fi = Retrived_laptop.Wi_Fi,
                    RTX_or_AMD = Retrived_laptop.RTX_or_AMD,
                    ImageUrls = Retrived_laptop.ImageUrls,
                };
        }
    }

    /// <summary>
    /// Navigates to the laptop list by absolute path.
    /// </summary>
    private void Cancel()
    {
        // Save also calls this after success or not-found, which end on the list page.
        navigation.NavigateTo("/laptops");
    }

    /// <summary>
    /// Injected snackbar that Save uses for every outcome message.
    /// </summary>
    [Inject] private ISnackbar Snackbar { get; set; }

    /// <summary>
    /// Sends the whole edited object back in one PUT. Every response leads to a message. Success
    /// and not-found return to the list; after another failure the user's edits stay.
    /// </summary>
    private async void Save()
    {
        // The whole laptop object, including fields the user did not touch, is serialized with
        // Newtonsoft's JsonConvert and sent as UTF-8 JSON.
        var laptopData = new StringContent(JsonConvert.SerializeObject(laptop), Encoding.UTF8, "application/json");

        HttpResponseMessage response;
        // PutAsync throws rather than returning a status when no response arrives, for example on
        // a connection failure; the catch reports that as a server problem and returns, since
        // response has no value past this point.
        try
        {
            response = await httpClient.PutAsync("https://localhost:7010/api/laptops", laptopData);
        }
        catch (Exception)
        {
            Snackbar.Add("Some problem with the server", Severity.Error);
            return;
        }

        // Branch order: success first, then 404 and 400 by exact status code, with every other
        // failing status falling to the last branch.
        if (response.IsSuccessStatusCode)
        {
            Snackbar.Add("Laptop updated successfully!", Severity.Success);
            Cancel();
        }

        else if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
        {
            Snackbar.Add("Laptop not found. Please try again!", Severity.Warning);
            Cancel();
        }

        else if (response.StatusCode == System.Net.HttpStatusCode.BadRequest)
        {
            // A 400 keeps the user on the page with their edits so they can correct the fields and
            // save again.
            Snackbar.Add("Informations isn't valid", Severity.Warning);
        }

        else
        {
            // Any other status, such as a 500, also leaves the form as it is.
            Snackbar.Add("Some problem with the server", Severity.Error);
        }
    }
#nullable enable
    /// <summary>
    /// Injected before OnInitializedAsync runs; default! only satisfies the nullable analysis
    /// enabled just above. Used by both the GET and the PUT.
    /// </summary>
    [global::Microsoft.AspNetCore.Components.InjectAttribute] private HttpClient httpClient { get; set; } = default!;
    /// <summary>
    /// The NavigationManager that Cancel uses; Save reaches it only through Cancel.
    /// </summary>
    [global::Microsoft.AspNetCore.Components.InjectAttribute] private NavigationManager navigation { get; set; } = default!;
    }
}
#pragma warning restore 1591
