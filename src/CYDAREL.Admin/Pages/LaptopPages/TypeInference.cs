/*
 * Places MudBlazor text fields into a Blazor render tree through twelve static generic helpers.
 * Each helper infers its type argument from the Value and ValueChanged arguments, so a caller
 * never names the field's value type. It opens a MudTextField<T_TComponent> at the caller's
 * sequence number, adds its parameters in a fixed order under caller-supplied sequence numbers,
 * and closes the component. The first eleven helpers take the same parameter set, and the last one
 * adds Lines ahead of the others. No state is kept between calls: everything flows from the
 * arguments into the RenderTreeBuilder the caller passes in.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.AspNetCore.Components.WebAssembly.Http;
using Microsoft.JSInterop;
using MudBlazor;
using MudBlazor.Utilities;
using MudBlazor.Services;
using CYDAREL.Admin;
using CYDAREL.Admin.Pages.LaptopPages;
#pragma warning disable 1591

namespace __Blazor.CYDAREL.Admin.Pages.LaptopPages.Edit
{
    /// <summary>
    /// The class holds no fields, so its helpers need no setup before a render pass. It is
    /// internal, so only code in this assembly can call it.
    /// </summary>
    internal static class TypeInference
    {
        /// <summary>
        /// T_TComponent appears in both Value and EventCallback&lt;T_TComponent&gt;. A string Value
        /// with an EventCallback&lt;string&gt; therefore fixes T_TComponent to string, and a Value
        /// of one type with a callback of another will not compile. The seq argument numbers the
        /// component frame, while __seq0 to __seq5 number its six parameters.
        /// </summary>
        public static void CreateMudTextField_0<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        // OpenComponent starts a component frame that stays open until CloseComponent below. Every
        // AddComponentParameter in between attaches to this frame, so moving a parameter call
        // outside that span would attach it to the wrong frame or fail.
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        // nameof turns the property reference into the literal parameter name at compile time. If
        // the property on MudTextField were renamed, the build would break instead of an unknown
        // parameter name being passed at run time.
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        // AddComponentParameter takes the value as object, so a value-type T_TComponent is boxed
        // on each call.
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        // MudTextField raises ValueChanged with the edited value. Pairing it with Value gives
        // two-way binding, and without it edits would not reach the caller's state.
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        // This closes the frame opened above. A missing or extra CloseComponent would leave the
        // tree unbalanced for the rest of the caller's render.
        __builder.CloseComponent();
        }
        /// <summary>
        /// This helper has the same signature and body as CreateMudTextField_0. Editing it affects
        /// only the call sites that use this numbered helper.
        /// </summary>
        public static void CreateMudTextField_1<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        // Blazor compares sequence numbers between renders to match frames. A call site should
        // pass the same constants each time, because numbers that change per render make the diff
        // treat the field as a new component.
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same signature and body as CreateMudTextField_0.
        /// </summary>
        public static void CreateMudTextField_2<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        // Variant and Margin are MudBlazor enums passed straight through. Because the signature
        // requires both, the caller always supplies them explicitly.
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same signature and body as CreateMudTextField_0.
        /// </summary>
        public static void CreateMudTextField_3<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        // Value is typed T_TComponent, so a null Value compiles only when the inferred type allows
        // null, as string does.
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same signature and body as CreateMudTextField_0.
        /// </summary>
        public static void CreateMudTextField_4<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same signature and body as CreateMudTextField_0.
        /// </summary>
        public static void CreateMudTextField_5<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same signature and body as CreateMudTextField_0.
        /// </summary>
        public static void CreateMudTextField_6<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        // Class and Label are added as given. This helper performs no null or empty check on
        // either string before adding it.
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same signature and body as CreateMudTextField_0.
        /// </summary>
        public static void CreateMudTextField_7<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same signature and body as CreateMudTextField_0.
        /// </summary>
        public static void CreateMudTextField_8<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same signature and body as CreateMudTextField_0.
        /// </summary>
        public static void CreateMudTextField_9<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        // The helper returns void. Its only effect is the frames it leaves in __builder, which the
        // caller's render pass owns.
        __builder.CloseComponent();
        }
        /// <summary>
        /// Same signature and body as CreateMudTextField_0, and the last helper of that shape
        /// before the Lines variant.
        /// </summary>
        public static void CreateMudTextField_10<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.String Label, int __seq1, global::MudBlazor.Variant Variant, int __seq2, global::MudBlazor.Margin Margin, int __seq3, global::System.String Class, int __seq4, T_TComponent Value, int __seq5, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
        /// <summary>
        /// This helper differs from the others only by the Lines integer, which comes first. That
        /// shifts every later parameter to the next sequence argument: Label moves to __seq1 and
        /// ValueChanged to __seq6, giving seven parameter frames instead of six.
        /// </summary>
        public static void CreateMudTextField_11<T_TComponent>(global::Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder, int seq, int __seq0, global::System.Int32 Lines, int __seq1, global::System.String Label, int __seq2, global::MudBlazor.Variant Variant, int __seq3, global::MudBlazor.Margin Margin, int __seq4, global::System.String Class, int __seq5, T_TComponent Value, int __seq6, global::Microsoft.AspNetCore.Components.EventCallback<T_TComponent> ValueChanged)
        {
        __builder.OpenComponent<global::MudBlazor.MudTextField<T_TComponent>>(seq);
        // Lines sets how many text rows the field shows. In MudBlazor, a value above one gives a
        // multi-line input.
        __builder.AddComponentParameter(__seq0, nameof(global::MudBlazor.MudTextField<T_TComponent>.Lines), Lines);
        __builder.AddComponentParameter(__seq1, nameof(global::MudBlazor.MudTextField<T_TComponent>.Label), Label);
        __builder.AddComponentParameter(__seq2, nameof(global::MudBlazor.MudTextField<T_TComponent>.Variant), Variant);
        __builder.AddComponentParameter(__seq3, nameof(global::MudBlazor.MudTextField<T_TComponent>.Margin), Margin);
        __builder.AddComponentParameter(__seq4, nameof(global::MudBlazor.MudTextField<T_TComponent>.Class), Class);
        __builder.AddComponentParameter(__seq5, nameof(global::MudBlazor.MudTextField<T_TComponent>.Value), Value);
        // ValueChanged stays in the last slot here too. Apart from Lines, the parameter order
        // matches the other helpers, so a call site switching to this helper needs one more
        // sequence number.
        __builder.AddComponentParameter(__seq6, nameof(global::MudBlazor.MudTextField<T_TComponent>.ValueChanged), ValueChanged);
        __builder.CloseComponent();
        }
    }
}
#pragma warning restore 1591
