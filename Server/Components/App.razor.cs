/*
 * Builds the host HTML page in code, with no markup file. The head holds the meta tags, a base
 * href, the MudBlazor stylesheet and a HeadOutlet. The body holds the Routes component, followed
 * by the framework and MudBlazor scripts. HeadOutlet and Routes both use one server-interactive
 * render mode.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Server.Client;

namespace Server.Components;

// The HTML shell: MudBlazor's styles and script, and the routes rendered interactively on the server.
public class App : ComponentBase
{
    /// <summary>
    /// With prerender off, the components render only once the interactive circuit connects. No
    /// static server pass runs first. One shared instance serves both components.
    /// </summary>
    private static readonly IComponentRenderMode RenderMode = new InteractiveServerRenderMode(prerender: false);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The sequence numbers are constant literals, one per call site, so the render tree diff
        // can match frames between renders.
        builder.AddMarkupContent(0, "<!DOCTYPE html>");
        builder.OpenElement(1, "html");
        builder.AddAttribute(2, "lang", "pt");
        builder.OpenElement(3, "head");
        // The base href must match the "/scan-terminal" path base set in Program, so relative
        // asset and route URLs resolve under it. The icon link points at an empty data URL, so no
        // favicon file is requested.
        builder.AddMarkupContent(4, "<meta charset=\"utf-8\" /><meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\" />"
            + "<base href=\"/scan-terminal/\" /><link rel=\"icon\" href=\"data:,\" /><link href=\"_content/MudBlazor/MudBlazor.min.css\" rel=\"stylesheet\" />"
            + "<style>html, body { height: 100%; margin: 0; }</style>");
        builder.OpenComponent<HeadOutlet>(5);
        // HeadOutlet gets the same render mode, so head content set by interactive pages reaches
        // the document head.
        builder.AddComponentRenderMode(RenderMode);
        builder.CloseComponent();
        builder.CloseElement();
        builder.OpenElement(6, "body");
        builder.OpenComponent<Routes>(7);
        builder.AddComponentRenderMode(RenderMode);
        builder.CloseComponent();
        // blazor.web.js starts the interactive circuit that Routes needs. MudBlazor's script is
        // loaded after it.
        builder.AddMarkupContent(8, "<script src=\"_framework/blazor.web.js\"></script><script src=\"_content/MudBlazor/MudBlazor.min.js\"></script>");
        builder.CloseElement();
        builder.CloseElement();
    }
}
