/*
 * The detail page for one document, found by its type code and barcode. Whenever the route
 * parameters are set, it loads matching documents with their parties, locations, transport and
 * each line's allocations, and keeps the first one. It renders a header bar, one row per header
 * field that has a value, and then each line with its allocations as a clickable list. Clicking an
 * allocation opens DocumentLineAllocationDetailDialog with every handling unit the document uses.
 * An Ok result saves the whole document; anything else reloads the page.
 */
namespace Server.Client.Pages;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Server.Client.Components;
using Server.Client.Dialogs;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

[Route("/Documents/{DocTypeCode}/{Barcode}")]
public class DocumentDetail : ComponentBase
{
    [Inject] private IDocumentService DocumentService { get; set; } = null!;
    [Inject] private IDialogService DialogService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;

    [Parameter]
    public string DocTypeCode { get; set; } = String.Empty;

    [Parameter]
    public string Barcode { get; set; } = String.Empty;

    /// <summary>
    /// The path prefix under each line's allocations, e.g. Allocations + "UOM" becomes
    /// "DocumentLines.DocumentLineAllocations.UOM".
    /// </summary>
    private const string Allocations = "DocumentLines.DocumentLineAllocations.";
    /// <summary>
    /// Null until the load finishes, or when nothing matches; in that case only the header bar
    /// renders.
    /// </summary>
    private Document? document;

    /// <summary>
    /// Loading here rather than in OnInitializedAsync means a change of barcode on the same
    /// component instance loads again.
    /// </summary>
    protected override async Task OnParametersSetAsync()
    {
        var documents = await DocumentService.GetAllAsync(new DocumentFilter { DocumentTypeCode = DocTypeCode, Barcode = Barcode },
            ["DocumentType", "DocumentStatus", "Supplier.SupplierLayingHouses", "Customer", "OriginLocation", "DestinationLocation",
             "Driver", "Vehicle", "DocumentLines.Product", Allocations + "Product.StockTrackingType", Allocations + "Product.ProductType",
             Allocations + "UOM", Allocations + "Lot", Allocations + "OriginHandlingUnit", Allocations + "DestinationHandlingUnit"]);
        // If several documents match, the first one returned is shown.
        document = documents.FirstOrDefault();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column");
        builder.AddAttribute(2, "style", "height: 100%; width: 100%; max-width: 600px; margin: 0 auto; color: #E5E7EB; background:#1F2937;");

        builder.OpenComponent<HeaderBar>(3);
        // Before the load, DocumentType is null, so the title is just a space followed by the
        // barcode.
        builder.AddComponentParameter(4, "Title", $"{document?.DocumentType?.Description} {Barcode}");
        builder.AddComponentParameter(5, "OnBack", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => NavigationManager.NavigateTo($"/scan-terminal/Documents/{DocTypeCode}")));
        builder.CloseComponent();

        if (document != null)
        {
            builder.OpenElement(6, "div");
            builder.AddAttribute(7, "class", "pa-3 flex-grow-1");
            builder.AddAttribute(8, "style", "overflow: auto");
            // Each field gets its own outer sequence, from 9 to 16, and RenderField wraps it in a
            // region, so a field that appears or disappears does not shift the others' frames.
            RenderField(builder, 9, "Data", document.Date?.ToString("dd/MM/yyyy"));
            RenderField(builder, 10, "Estado", document.DocumentStatus?.Code);
            RenderField(builder, 11, "Fornecedor", document.Supplier?.Name);
            RenderField(builder, 12, "Cliente", document.Customer?.Name);
            RenderField(builder, 13, "Armazem Origem", document.OriginLocation?.Name);
            RenderField(builder, 14, "Armazem Destino", document.DestinationLocation?.Name);
            RenderField(builder, 15, "Motorista", document.Driver?.Name);
            RenderField(builder, 16, "Viatura", document.Vehicle?.Model);

            foreach (var line in document.DocumentLines)
            {
                builder.OpenComponent<MudText>(17);
                builder.AddComponentParameter(18, "Class", "mt-3");
                builder.AddComponentParameter(19, "ChildContent", (RenderFragment)(text =>
                    text.AddContent(0, $"{line.Product.Name} - Quantidade: {line.OrderedQuantity:0.######}")));
                builder.CloseComponent();

                builder.OpenComponent<MudList<DocumentLineAllocation>>(20);
                builder.AddComponentParameter(21, "Dense", true);
                builder.AddComponentParameter(22, "ChildContent", (RenderFragment)(list =>
                {
                    foreach (var allocation in line.DocumentLineAllocations)
                    {
                        list.OpenComponent<MudListItem<DocumentLineAllocation>>(0);
                        list.AddComponentParameter(1, "Text", $"{allocation.Quantity:0.######} {allocation.UOM?.Name}");
                        // A missing lot or destination handling unit leaves its label with nothing
                        // after it; the label is not hidden.
                        list.AddComponentParameter(2, "SecondaryText", $"Lote {allocation.Lot?.Code} · Volume {allocation.DestinationHandlingUnit?.LabelCode}");
                        // line and allocation are captured per iteration, so each row opens its
                        // own allocation.
                        list.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenAllocation(line, allocation)));
                        list.CloseComponent();
                    }
                }));
                builder.CloseComponent();
            }
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// A null value renders nothing, so a document with no Customer shows no Cliente row.
    /// </summary>
    private static void RenderField(RenderTreeBuilder builder, int sequence, string label, string? value)
    {
        if (value == null)
        {
            return;
        }
        // The region gives the inner frames their own sequence space starting at 0, which is why
        // the caller passes one outer sequence per field.
        builder.OpenRegion(sequence);
        builder.OpenElement(0, "div");
        builder.AddContent(1, $"{label}: {value}");
        builder.CloseElement();
        builder.CloseRegion();
    }

    private async Task OpenAllocation(DocumentLine line, DocumentLineAllocation allocation)
    {
        // Gathers the origin and destination handling units of every allocation in the document.
        // OfType drops the nulls and Distinct drops repeats, and the result goes to the dialog as
        // HandlingUnits.
        var handlingUnits = document!.DocumentLines
            .SelectMany(l => l.DocumentLineAllocations)
            .SelectMany(a => new[] { a.OriginHandlingUnit, a.DestinationHandlingUnit })
            .OfType<HandlingUnit>()
            .Distinct()
            .ToList();
        var parameters = new DialogParameters<DocumentLineAllocationDetailDialog>
        {
            { d => d.Document, document },
            { d => d.DocumentLine, line },
            { d => d.DocumentLineAllocation, allocation },
            { d => d.HandlingUnits, handlingUnits }
        };
        var dialog = await DialogService.ShowAsync<DocumentLineAllocationDetailDialog>(null, parameters);
        var result = await dialog.Result;

        // Any non-null Data counts as confirmation; a canceled dialog returns no Data.
        if (result?.Data != null)
        {
            // Saves the whole loaded document, including the changes the dialog made to the
            // allocation in place.
            await DocumentService.SaveDocumentAsync(document);
        }
        else
        {
            // The dialog edits the allocation in place: a reload drops what was cancelled.
            NavigationManager.Refresh(forceReload: true);
        }
    }
}
