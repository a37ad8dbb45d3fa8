/*
 * Draws a dark panel with one primary button labelled Terminal. Clicking it raises
 * OnTerminalSettingsClick.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Server.Client.Components;

public class SettingsComponent : ComponentBase
{
    [Parameter] public EventCallback<MouseEventArgs> OnTerminalSettingsClick { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column p-3");
        builder.AddAttribute(2, "style", "color: #E5E7EB; background:#1F2937;");
        builder.OpenComponent<MudButton>(3);
        builder.AddComponentParameter(4, "Color", Color.Primary);
        // This is a plain Parameter rather than a CascadingParameter, so a named cascade does not
        // fill it and the parent has to set it.
        builder.AddComponentParameter(5, "OnClick", OnTerminalSettingsClick);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Terminal")));
        builder.CloseComponent();
        builder.CloseElement();
    }
}
