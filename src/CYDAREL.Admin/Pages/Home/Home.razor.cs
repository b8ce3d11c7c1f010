/*
 * Shows a full-width carousel of fixed image URLs that cycles on its own and has arrows and
 * bullets. The whole markup is built by hand in BuildRenderTree. The carousel reports slide
 * changes back into selectedIndex, and its instance is captured into _carousel once rendered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using MudBlazor;

namespace CYDAREL.Admin.Pages.Home
{
    [Route("/")]
    public class Home : ComponentBase
    {
        private MudCarousel<string> _carousel;
        /// <summary>
        /// Starts at the first slide and is overwritten by the carousel's SelectedIndexChanged
        /// callback, so re-renders keep the slide the user is on.
        /// </summary>
        private int selectedIndex = 0;
        private IList<string> _source = new List<string>()
        {
            "https://media.example/api/Images/f8b316ab-72ba-4323-9435-b381142da335.jpg",
            "https://media.example/api/Images/d36256a2-e870-498d-9d12-4e643052bcbe.jpg",
            "https://media.example/api/Images/3ff36380-92d3-4838-b916-b5a426e9e90f.jpg",
            "https://media.example/api/Images/627df157-4b1e-4d51-bf65-4387fad57fa2.jpg",
            "https://localhost:7010/api/Images/9c9274b3-1042-4ab3-a8cb-2e779b8909d3.jpg"
        };

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Sequence numbers are fixed per source position so the renderer can diff renders; the
            // template's numbers continue on from them.
            builder.OpenComponent<MudCarousel<string>>(0);
            builder.AddAttribute(1, "Class", "mud-width-full");
            builder.AddAttribute(2, "ItemsSource", _source);
            builder.AddAttribute(3, "Style", "height:400px;");
            builder.AddAttribute(4, "ShowArrows", true);
            builder.AddAttribute(5, "ShowBullets", true);
            builder.AddAttribute(6, "AutoCycle", true);
            builder.AddAttribute(7, "SelectedIndex", selectedIndex);
            // Together with the attribute above this forms a two-way binding: a slide change
            // writes the new index back, and the next render passes it in again.
            builder.AddAttribute(8, "SelectedIndexChanged", EventCallback.Factory.Create<int>(this, value => selectedIndex = value));
            // The carousel calls this once per entry of _source, with that URL as context, and
            // places a fixed 800 by 400 image in a centered div.
            builder.AddAttribute(9, "ItemTemplate", (RenderFragment<string>)(context => item =>
            {
                item.OpenElement(10, "div");
                item.AddAttribute(11, "class", "d-flex justify-center");
                item.OpenComponent<MudImage>(12);
                item.AddAttribute(13, "ObjectFit", ObjectFit.Fill);
                item.AddAttribute(14, "Height", 400);
                item.AddAttribute(15, "Width", 800);
                item.AddAttribute(16, "Src", context);
                item.AddAttribute(17, "Alt", "Örebro Slott");
                item.AddAttribute(18, "Elevation", 25);
                item.AddAttribute(19, "Class", "rounded-lg");
                item.CloseComponent();
                item.CloseElement();
            }));
            // Runs after the carousel instance exists, storing it so this component can refer to
            // it.
            builder.AddComponentReferenceCapture(20, component => _carousel = (MudCarousel<string>)component);
            builder.CloseComponent();
        }
    }
}
