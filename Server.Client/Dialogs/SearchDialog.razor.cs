/*
 * A generic base for picker dialogs. A subclass supplies LoadAsync, which fetches the records once
 * at initialization, and Text, which gives each record its display string. The render builds a
 * MudDialog: its content is a search field over a list of the matching records, and its actions
 * hold a cancel button. The chosen record goes back as the dialog result's Data, which the opener
 * reads from the awaited result.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;

namespace Server.Client.Dialogs;

// Lists the records of one kind, narrowed by a search text; a click closes the dialog with the record picked.
public abstract class SearchDialog<T> : ComponentBase
{
    /// <summary>
    /// Supplied by the MudDialog that hosts this component. Close and Cancel below act through it.
    /// </summary>
    [CascadingParameter] IMudDialogInstance MudDialog { get; set; } = null!;

    /// <summary>
    /// Empty until LoadAsync returns, so the first render shows no rows.
    /// </summary>
    private List<T> items = [];
    private string searchText = "";

    protected abstract Task<List<T>> LoadAsync();

    protected abstract string Text(T item);

    protected override async Task OnInitializedAsync() => items = await LoadAsync();

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        builder.AddComponentParameter(1, "DialogContent", (RenderFragment)(content =>
        {
            content.OpenComponent<MudTextField<string>>(0);
            content.AddComponentParameter(1, "Label", "Pesquisar");
            content.AddComponentParameter(2, "Immediate", true);
            content.AddComponentParameter(3, "Value", searchText);
            // Immediate updates the value on every keystroke, and the callback is created on this
            // component, so each change re-renders it and re-runs the filter. The null guard keeps
            // Contains from receiving null.
            content.AddComponentParameter(4, "ValueChanged", EventCallback.Factory.Create<string>(this, value => searchText = value ?? ""));
            content.CloseComponent();

            content.OpenComponent<MudList<T>>(5);
            content.AddComponentParameter(6, "ChildContent", (RenderFragment)(list =>
            {
                // This is a case-insensitive substring match, e.g. the search "vale" keeps
                // "Avícola do Vale".
                foreach (var item in items.Where(i => Text(i).Contains(searchText, StringComparison.OrdinalIgnoreCase)))
                {
                    list.OpenComponent<MudListItem<T>>(0);
                    list.AddComponentParameter(1, "Text", Text(item));
                    // The lambda captures this iteration's item, so each row closes the dialog
                    // with its own record as DialogResult.Ok data.
                    list.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => MudDialog.Close(DialogResult.Ok(item))));
                    list.CloseComponent();
                }
            }));
            content.CloseComponent();
        }));
        builder.AddComponentParameter(2, "DialogActions", (RenderFragment)(actions =>
        {
            actions.OpenComponent<MudButton>(0);
            actions.AddComponentParameter(1, "Color", Color.Primary);
            // Cancel closes the dialog as canceled, without Ok data.
            actions.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, MudDialog.Cancel));
            actions.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Cancelar")));
            actions.CloseComponent();
        }));
        builder.CloseComponent();
    }
}
