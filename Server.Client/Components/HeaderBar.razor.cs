/*
 * Renders a page header in code. It puts Title into the browser tab through PageTitle, then draws
 * a square back button that raises the caller's OnBack, with the same Title centered in the rest
 * of the row.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Server.Client.Components;

// The black bar on top of a page: back button and title.
public class HeaderBar : ComponentBase
{
    [Parameter] public string? Title { get; set; }
    [Parameter] public EventCallback<MouseEventArgs> OnBack { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // PageTitle receives the title as child content, so the tab text follows Title on every
        // render.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, Title)));
        builder.CloseComponent();

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "class", "d-flex");
        builder.AddAttribute(5, "style", "color: white; background:black");
        builder.OpenComponent<MudButton>(6);
        builder.AddComponentParameter(7, "Class", "rounded-0");
        // OnBack is passed through unchanged, and an unset EventCallback has no delegate to
        // invoke.
        builder.AddComponentParameter(8, "OnClick", OnBack);
        builder.AddComponentParameter(9, "Style", "width: 48px; height: 48px; min-width:0");
        // The icon fragment has its own sequence space, so its numbering restarts at 0.
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(icon => icon.AddMarkupContent(0, "<i class=\"fa-sharp fa-light fa-chevron-left\"></i>")));
        builder.CloseComponent();
        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "d-flex flex-grow-1 px-1 align-center justify-center");
        builder.AddAttribute(13, "style", "font-size: 11px; font-weight: bold; font-style: italic;");
        builder.AddContent(14, Title);
        builder.CloseElement();
        builder.CloseElement();
    }
}
