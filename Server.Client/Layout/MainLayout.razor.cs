/*
 * The root layout. It mounts MudBlazor's theme, popover, dialog and snackbar providers and a
 * full-page loading overlay. Once the terminals are loaded, it wraps the page Body in three named
 * cascades. Through them, pages can show or hide the overlay (ChangeLoaderVisibility), open the
 * terminal picker (OnTerminalSettingsClick) and read the chosen terminal (CurrentTerminal).
 * Picking a terminal replaces currentTerminal, and the next render cascades the new value.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Server.Client.Dialogs;
using Shared.Data.Entities;
using Shared.Interfaces;

namespace Server.Client.Layout;

public class MainLayout : LayoutComponentBase
{
    [Inject] private ITerminalService TerminalService { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;

    private bool isInitialized;
    private bool isLoaderVisible;
    private Terminal? currentTerminal;
    /// <summary>
    /// Assigned before the first await, so it exists by the time isInitialized lets the cascades
    /// render.
    /// </summary>
    private Action<bool> changeLoaderVisibility = null!;
    private EventCallback<MouseEventArgs> onTerminalSettingsClick;

    protected override async Task OnInitializedAsync()
    {
        // Calls StateHasChanged itself because this is invoked from child components, and their
        // events would not otherwise re-render this layout and its overlay.
        changeLoaderVisibility = visible =>
        {
            isLoaderVisible = visible;
            StateHasChanged();
        };
        onTerminalSettingsClick = EventCallback.Factory.Create<MouseEventArgs>(this, PickTerminal);

        var terminals = await TerminalService.GetAllAsync();
        // Starts on the terminal with the lowest Id, or on null when the list is empty.
        currentTerminal = terminals.OrderBy(t => t.Id).FirstOrDefault();
        // Set only after the lookup, so Body is not rendered until the terminal cascade has its
        // first value. The providers and the overlay render before that.
        isInitialized = true;
    }

    private async Task PickTerminal()
    {
        var dialog = await DialogService.ShowAsync<TerminalSearchDialog>(null, new DialogOptions { FullScreen = true });
        var result = await dialog.Result;

        // A canceled dialog or a result that is not a Terminal leaves the current terminal
        // unchanged. The callback was created on this layout, so it re-renders after this method
        // returns and the cascade carries the new terminal.
        if (result != null && result.Data is Terminal terminal)
        {
            currentTerminal = terminal;
        }
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // The providers come before the isInitialized check, so dialogs and snackbars are
        // available while the terminals load.
        builder.OpenComponent<MudThemeProvider>(0);
        builder.CloseComponent();
        builder.OpenComponent<MudPopoverProvider>(1);
        builder.CloseComponent();
        builder.OpenComponent<MudDialogProvider>(2);
        builder.CloseComponent();
        builder.OpenComponent<MudSnackbarProvider>(3);
        builder.CloseComponent();

        builder.OpenComponent<MudOverlay>(4);
        builder.AddComponentParameter(5, "Visible", isLoaderVisible);
        builder.AddComponentParameter(6, "DarkBackground", true);
        builder.AddComponentParameter(7, "ChildContent", (RenderFragment)(overlay =>
        {
            overlay.OpenComponent<MudProgressCircular>(0);
            overlay.AddComponentParameter(1, "Indeterminate", true);
            overlay.CloseComponent();
        }));
        builder.CloseComponent();

        if (!isInitialized)
        {
            return;
        }

        builder.OpenComponent<CascadingValue<Action<bool>>>(8);
        builder.AddComponentParameter(9, "Name", "ChangeLoaderVisibility");
        builder.AddComponentParameter(10, "Value", changeLoaderVisibility);
        // IsFixed skips subscriber tracking. That holds here because the delegate and the callback
        // are each assigned once.
        builder.AddComponentParameter(11, "IsFixed", true);
        builder.AddComponentParameter(12, "ChildContent", (RenderFragment)(loader =>
        {
            loader.OpenComponent<CascadingValue<EventCallback<MouseEventArgs>>>(0);
            loader.AddComponentParameter(1, "Name", "OnTerminalSettingsClick");
            loader.AddComponentParameter(2, "Value", onTerminalSettingsClick);
            loader.AddComponentParameter(3, "IsFixed", true);
            loader.AddComponentParameter(4, "ChildContent", (RenderFragment)(settings =>
            {
                // Unlike the two outer cascades, this one is not fixed, because PickTerminal
                // replaces the value and the children must see the change.
                settings.OpenComponent<CascadingValue<Terminal?>>(0);
                settings.AddComponentParameter(1, "Name", "CurrentTerminal");
                settings.AddComponentParameter(2, "Value", currentTerminal);
                settings.AddComponentParameter(3, "ChildContent", Body);
                settings.CloseComponent();
            }));
            loader.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
