/*
 * The root router. It finds routed components in this assembly and renders the matched one through
 * RouteView, with MainLayout as the default layout. Pages that declare no layout therefore sit
 * inside that layout's providers and cascades.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Routing;
using Server.Client.Layout;

namespace Server.Client;

public class Routes : ComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<Router>(0);
        builder.AddComponentParameter(1, "AppAssembly", typeof(Routes).Assembly);
        builder.AddComponentParameter(2, "Found", (RenderFragment<RouteData>)(routeData => route =>
        {
            route.OpenComponent<RouteView>(0);
            route.AddComponentParameter(1, "RouteData", routeData);
            route.AddComponentParameter(2, "DefaultLayout", typeof(MainLayout));
            route.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
