/*
 * A Blazor dialog for editing one allocation of a document line: its quantity, unit of measure,
 * lot details, and a new pallet to receive it. The render tree is built by hand, and the fields
 * shown depend on the document's operation type and on the product's stock tracking and product
 * type codes. OnInitializedAsync loads units, lots and the pallet handling unit type. It swaps the
 * allocation's UOM and Lot for the matching loaded instances, so the selects show them as chosen.
 * Every edit is written straight onto the passed DocumentLineAllocation, and Pack appends to the
 * caller's HandlingUnits list. Confirm closes the dialog and returns the allocation; Cancel closes
 * it without passing the allocation back.
 */
using System.Globalization;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using MudBlazor;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.ValueObjects;
using Shared.Interfaces;

namespace Server.Client.Dialogs;

/// <summary>
/// Derives from ComponentBase and overrides BuildRenderTree instead of using Razor markup, so the
/// sequence numbers below must stay fixed for each call site.
/// </summary>
public class DocumentLineAllocationDetailDialog : ComponentBase
{
    /// <summary>
    /// Supplied by the hosting MudBlazor dialog and used only to close the dialog, with or without
    /// a result.
    /// </summary>
    [CascadingParameter] IMudDialogInstance MudDialog { get; set; }
    [Parameter] public required Document Document { get; set; }
    [Parameter] public required DocumentLine DocumentLine { get; set; }
    [Parameter] public required DocumentLineAllocation DocumentLineAllocation { get; set; }
    /// <summary>
    /// Shared with the caller by reference, so pallets created by Pack remain in the caller's list
    /// after the dialog closes.
    /// </summary>
    [Parameter] public required List<HandlingUnit> HandlingUnits { get; set; }

    /// <summary>
    /// Replaced in OnInitializedAsync; Lots is loaded only for lot-tracked products on outgoing
    /// documents, the only case that renders the lot select.
    /// </summary>
    protected List<UOM> UOMs = [];
    protected List<Lot> Lots = [];

    /// <summary>
    /// Set in OnInitializedAsync and read by Pack for the new pallet's type id.
    /// </summary>
    HandlingUnitType _palletHandlingUnitType;

    [Inject] private IUOMService UOMService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private ILotService LotService { get; set; }
    [Inject] private IHandlingUnitTypeService HandlingUnitTypeService { get; set; }

    /// <summary>
    /// The target quantity: the line's ordered quantity, or the allocation's quantity when the
    /// dialog opened if nothing was ordered.
    /// </summary>
    private decimal OriginalQuantity;
    /// <summary>
    /// Amount still needed to reach the target, for example 10 - 7 = 3, or 10 - 12 = -2 when
    /// over-allocated.
    /// </summary>
    protected decimal QuantityDifference => (OriginalQuantity - DocumentLineAllocation.Quantity);
    /// <summary>
    /// Shows a non-breaking space instead of "0", so the button label is never empty; otherwise it
    /// prints up to six decimals, e.g. 2.5 as "2.5".
    /// </summary>
    private string QuantityDifferenceStr => (QuantityDifference == 0 ? "\u00A0" : QuantityDifference.ToString("0.######"));

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudDialog>(0);
        // Focuses the first focusable child, which is the quantity field rendered first by
        // RenderGridItems.
        builder.AddComponentParameter(1, "DefaultFocus", DefaultFocus.FirstChild);
        builder.AddComponentParameter(2, "ContentStyle", "padding: 10px; margin: 0");
        builder.AddComponentParameter(3, "TitleContent", (RenderFragment)(title =>
        {
            title.OpenComponent<MudText>(0);
            title.AddComponentParameter(1, "Align", Align.Center);
            title.AddComponentParameter(2, "ChildContent", (RenderFragment)(text => text.AddContent(0, DocumentLine.Product.Name)));
            title.CloseComponent();
        }));
        builder.AddComponentParameter(4, "DialogContent", (RenderFragment)RenderContent);
        builder.AddComponentParameter(5, "DialogActions", (RenderFragment)RenderActions);
        builder.CloseComponent();
    }

    private void RenderContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent<MudGrid>(0);
        builder.AddComponentParameter(1, "Spacing", 2);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)RenderGridItems);
        builder.CloseComponent();
    }

    /// <summary>
    /// Quantity takes 9 of 12 columns and unit 3 from the sm breakpoint, and both are full width on
    /// xs. Each conditional item has its own sequence number, so the diff stays stable when
    /// branches appear or disappear.
    /// </summary>
    private void RenderGridItems(RenderTreeBuilder builder)
    {
        RenderItem(builder, 0, 12, 9, RenderQuantity);
        RenderItem(builder, 1, 12, 3, RenderUOM);

        var operationType = Document.DocumentType.OperationType;
        // The origin pallet is shown only for these four operation types, while the destination
        // pallet is always shown.
        if (operationType == OperationType.Outgoing || operationType == OperationType.Internal
            || operationType == OperationType.External || operationType == OperationType.Production)
        {
            RenderItem(builder, 2, 12, 6, b => RenderLabelCode(b, "Volume Origem", DocumentLineAllocation.OriginHandlingUnit?.LabelCode));
        }

        RenderItem(builder, 3, 12, 6, b => RenderLabelCode(b, "Volume Destino", DocumentLineAllocation.DestinationHandlingUnit?.LabelCode));

        // Outgoing documents pick an existing lot. Other operation types edit fields of
        // DocumentLineAllocation.Lot in place, so that branch expects Lot to be set.
        if (DocumentLineAllocation.Product.StockTrackingType.Code == "lot")
        {
            if (operationType == OperationType.Outgoing)
            {
                RenderItem(builder, 4, 12, 6, RenderLotSelect);
            }
            else
            {
                RenderItem(builder, 5, 12, 6, RenderSupplierLotCode);
                if (DocumentLineAllocation.Product.ProductType.Code == "rawegg")
                {
                    RenderItem(builder, 6, 12, 6, RenderLayDate);
                    RenderItem(builder, 7, 12, 6, RenderEggProducerCode);
                }
            }
        }
    }

    /// <summary>
    /// Each call is wrapped in a region so the inner sequence numbers can restart at 0. xs and sm
    /// are column spans out of 12.
    /// </summary>
    private static void RenderItem(RenderTreeBuilder builder, int sequence, int xs, int sm, RenderFragment content)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", xs);
        builder.AddComponentParameter(2, "sm", sm);
        builder.AddComponentParameter(3, "ChildContent", content);
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Wrapped in a region for the same reason as RenderItem, so callers can pass 0 as the sequence
    /// and follow it with 1.
    /// </summary>
    private static void RenderCaption(RenderTreeBuilder builder, int sequence, string caption)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudText>(0);
        builder.AddComponentParameter(1, "ChildContent", (RenderFragment)(text => text.AddContent(0, caption)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    private static void RenderSelectItem<T>(RenderTreeBuilder builder, T value, string text)
    {
        builder.OpenComponent<MudSelectItem<T>>(0);
        builder.AddComponentParameter(1, "Value", value);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(content => content.AddContent(0, text)));
        builder.CloseComponent();
    }

    /// <summary>
    /// The numeric field uses the invariant culture, so a dot is the decimal separator whatever the
    /// browser locale is.
    /// </summary>
    private void RenderQuantity(RenderTreeBuilder builder)
    {
        RenderCaption(builder, 0, "Quantidade");
        builder.OpenComponent<MudNumericField<decimal>>(1);
        builder.AddComponentParameter(2, "HideSpinButtons", true);
        builder.AddComponentParameter(3, "Variant", Variant.Text);
        builder.AddComponentParameter(4, "Format", "0.######");
        builder.AddComponentParameter(5, "Culture", CultureInfo.InvariantCulture);
        builder.AddComponentParameter(6, "Class", "mb-2");
        builder.AddComponentParameter(7, "Value", DocumentLineAllocation.Quantity);
        // Typed values are stored as entered and are not clamped at zero, unlike values set
        // through the -1 button.
        builder.AddComponentParameter(8, "ValueChanged", EventCallback.Factory.Create<decimal>(this, value => DocumentLineAllocation.Quantity = value));
        builder.CloseComponent();

        builder.OpenComponent<MudGrid>(9);
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(buttons =>
        {
            // The fourth button adds QuantityDifference to reach OriginalQuantity exactly. Its
            // label is computed at render time, so after a click the re-render shows a blank label
            // and another click adds 0.
            RenderQuantityButton(buttons, 0, "0", () => SetQuantity(0));
            RenderQuantityButton(buttons, 1, "-1", () => AdjustQuantity(-1));
            RenderQuantityButton(buttons, 2, "+1", () => AdjustQuantity(1));
            RenderQuantityButton(buttons, 3, QuantityDifferenceStr, () => AdjustQuantity(QuantityDifference));
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// xs 3 of 12 fits all four quantity buttons on one row.
    /// </summary>
    private void RenderQuantityButton(RenderTreeBuilder builder, int sequence, string label, Action onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 3);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudButton>(0);
            item.AddComponentParameter(1, "FullWidth", true);
            item.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            item.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, label)));
            item.CloseComponent();
        }));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    /// <summary>
    /// Value must be one of the UOMs instances, which OnInitializedAsync ensures by replacing the
    /// allocation's UOM with the loaded match.
    /// </summary>
    private void RenderUOM(RenderTreeBuilder builder)
    {
        RenderCaption(builder, 0, "Unidade");
        builder.OpenComponent<MudSelect<UOM>>(1);
        builder.AddComponentParameter(2, "Dense", true);
        builder.AddComponentParameter(3, "FullWidth", true);
        builder.AddComponentParameter(4, "Value", DocumentLineAllocation.UOM);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<UOM>(this, value => DocumentLineAllocation.UOM = value));
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(items =>
        {
            foreach (UOM uom in UOMs)
                RenderSelectItem(items, uom, uom.Name);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Read-only display; the field is empty when the allocation has no handling unit on that side.
    /// </summary>
    private static void RenderLabelCode(RenderTreeBuilder builder, string caption, string labelCode)
    {
        RenderCaption(builder, 0, caption);
        builder.OpenComponent<MudTextField<string>>(1);
        builder.AddComponentParameter(2, "Variant", Variant.Text);
        builder.AddComponentParameter(3, "Value", labelCode);
        builder.AddComponentParameter(4, "ReadOnly", true);
        builder.AddComponentParameter(5, "Class", "mb-2");
        builder.CloseComponent();
    }

    /// <summary>
    /// Options come from Lots, which holds only lots of this product. Choosing one replaces the
    /// allocation's Lot reference.
    /// </summary>
    private void RenderLotSelect(RenderTreeBuilder builder)
    {
        RenderCaption(builder, 0, "Lote");
        builder.OpenComponent<MudSelect<Lot>>(1);
        builder.AddComponentParameter(2, "Dense", true);
        builder.AddComponentParameter(3, "FullWidth", true);
        builder.AddComponentParameter(4, "Value", DocumentLineAllocation.Lot);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<Lot>(this, value => DocumentLineAllocation.Lot = value));
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(items =>
        {
            foreach (Lot lot in Lots)
                RenderSelectItem(items, lot, lot.Code);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// Edits the supplier lot code on the allocation's current Lot object rather than choosing
    /// another lot.
    /// </summary>
    private void RenderSupplierLotCode(RenderTreeBuilder builder)
    {
        RenderCaption(builder, 0, "Código Lote Fornecedir");
        builder.OpenComponent<MudTextField<string>>(1);
        builder.AddComponentParameter(2, "Variant", Variant.Text);
        builder.AddComponentParameter(3, "Class", "mb-2");
        builder.AddComponentParameter(4, "Value", DocumentLineAllocation.Lot.SupplierLotCode);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DocumentLineAllocation.Lot.SupplierLotCode = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// DateChanged carries a nullable date, so clearing the picker stores null as the lay date.
    /// </summary>
    private void RenderLayDate(RenderTreeBuilder builder)
    {
        RenderCaption(builder, 0, "Data de Postura");
        builder.OpenComponent<MudDatePicker>(1);
        builder.AddComponentParameter(2, "Variant", Variant.Text);
        builder.AddComponentParameter(3, "ShowToolbar", false);
        builder.AddComponentParameter(4, "Class", "mb-2");
        builder.AddComponentParameter(5, "Date", DocumentLineAllocation.Lot.LayDate);
        builder.AddComponentParameter(6, "DateChanged", EventCallback.Factory.Create<DateTime?>(this, value => DocumentLineAllocation.Lot.LayDate = value));
        builder.CloseComponent();
    }

    /// <summary>
    /// Options are the supplier's laying-house producer codes. With no supplier or no laying houses
    /// the select has no options.
    /// </summary>
    private void RenderEggProducerCode(RenderTreeBuilder builder)
    {
        RenderCaption(builder, 0, "Código de Produtor");
        builder.OpenComponent<MudSelect<string>>(1);
        builder.AddComponentParameter(2, "Dense", true);
        builder.AddComponentParameter(3, "FullWidth", true);
        builder.AddComponentParameter(4, "Value", DocumentLineAllocation.Lot.EggProducerCode);
        builder.AddComponentParameter(5, "ValueChanged", EventCallback.Factory.Create<string>(this, value => DocumentLineAllocation.Lot.EggProducerCode = value));
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(items =>
        {
            foreach (SupplierLayingHouse supplierLayingHouse in Document.Supplier?.SupplierLayingHouses ?? new List<SupplierLayingHouse>())
                RenderSelectItem(items, supplierLayingHouse.EggProducerCode, supplierLayingHouse.EggProducerCode);
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// The flex container pushes the pack button to the left edge and Cancel and Confirm to the
    /// right.
    /// </summary>
    private void RenderActions(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-grow-1 justify-content-between");

        builder.OpenElement(2, "div");
        builder.AddAttribute(3, "class", "d-flex");
        builder.OpenComponent<MudButton>(4);
        builder.AddComponentParameter(5, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Pack));
        builder.AddComponentParameter(6, "Style", "background: #4B5563; color: #E5E7EB !important; height: 35px; min-width: 35px");
        builder.AddComponentParameter(7, "Class", "rounded-0");
        // Raw markup is used so the icon element is emitted as HTML instead of as escaped text.
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(content => content.AddMarkupContent(0, "<i class=\"fa-sharp fa-light fa-pallet-boxes\"></i>")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(9, "div");
        builder.AddAttribute(10, "class", "d-flex");
        RenderActionButton(builder, 11, "Cancelar", Cancel);
        RenderActionButton(builder, 12, "Confirmar", Confirm);
        builder.CloseElement();

        builder.CloseElement();
    }

    private void RenderActionButton(RenderTreeBuilder builder, int sequence, string label, Action onClick)
    {
        builder.OpenRegion(sequence);
        builder.OpenComponent<MudButton>(0);
        builder.AddComponentParameter(1, "Color", Color.Primary);
        builder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)(text => text.AddContent(0, label)));
        builder.CloseComponent();
        builder.CloseRegion();
    }

    protected override async Task OnInitializedAsync()
    {
        // The parameters are marked required, but null can still be passed explicitly. In that
        // case an error is shown and the dialog closes before anything loads.
        if (Document == null || DocumentLine == null || DocumentLineAllocation == null)
        {
            Snackbar.Add($"Erro interno", Severity.Error,
                c => c.SnackbarVariant = Variant.Filled);
            MudDialog.Close();
            // Returning here skips every load, so nothing below runs on a closed dialog.
            return;
        }

        // Same condition as the outgoing lot branch in RenderGridItems, so lots are fetched only
        // when the select will be shown.
        if (DocumentLineAllocation.Product.StockTrackingType.Code == "lot" && Document.DocumentType.OperationType == OperationType.Outgoing)
        {
            LotFilter lotFilter = new()
            {
                ProductId = DocumentLineAllocation.Product.Id!.Value
            };
            Lots = await LotService.GetAllAsync(lotFilter);
            // Swaps in the loaded instance with the same Id so the select shows it as chosen. If
            // no loaded lot matches, Lot becomes null.
            if (DocumentLineAllocation.Lot != null)
                DocumentLineAllocation.Lot = Lots.FirstOrDefault(l => l.Id == DocumentLineAllocation.Lot.Id);
        }

        List<HandlingUnitType> handlingUnitTypes = await HandlingUnitTypeService.GetAllAsync();
        // First throws if no type has the pallet code, so the dialog requires that type to exist
        // before Pack can run.
        _palletHandlingUnitType = handlingUnitTypes.First(hut => hut.Code == HandlingUnitType.Pallet);

        UOMs = await UOMService.GetAllAsync();
        if (DocumentLineAllocation.UOM != null)
            DocumentLineAllocation.UOM = UOMs.FirstOrDefault(u => u.Id == DocumentLineAllocation.UOM!.Id);

        // For example, ordered 8 gives a target of 8, while ordered 0 with an allocation of 5
        // gives a target of 5.
        OriginalQuantity = DocumentLine.OrderedQuantity == 0 ? DocumentLineAllocation.Quantity : DocumentLine.OrderedQuantity;
        // Re-renders after the awaited loads so the selects show the loaded options.
        StateHasChanged();
    }

    private void SetQuantity(decimal quantity)
    {
        DocumentLineAllocation.Quantity = quantity;
        StateHasChanged();
    }

    private void AdjustQuantity(decimal quantity)
    {
        // The result is clamped at zero, e.g. 0.5 + (-1) = -0.5 is stored as 0; the difference
        // button uses the same clamp.
        DocumentLineAllocation.Quantity = Math.Max(DocumentLineAllocation.Quantity + quantity, 0);
        StateHasChanged();
    }

    private void Pack()
    {
        // An allocation that already has a destination pallet is refused, so Pack creates at most
        // one pallet per allocation.
        if (DocumentLineAllocation.DestinationHandlingUnit != null)
        {
            Snackbar.Add($"Já paletizado", Severity.Error,
                c => c.SnackbarVariant = Variant.Filled);
            return;
        }
        // Numbers the new pallet after the highest counter among unsaved units, those with no Id.
        // The cast to int? makes Max return null for none, so the first counter is 0 + 1 = 1.
        var counter = HandlingUnits.Where(hu => hu.Id == null).Select(hu => (int?)hu.Counter).Max().GetValueOrDefault() + 1;
        
        // Outgoing documents get an SSCC prefix with 8 digits and others get PAL with 4, e.g.
        // counter 7 gives "SSCC00000007" or "PAL0007".
        string prefix = (Document.DocumentType.OperationType == OperationType.Outgoing ? "SSCC" : "PAL");
        string pattern = (Document.DocumentType.OperationType == OperationType.Outgoing ? "D8" : "D4");
        HandlingUnit hu = new()
        {
            HandlingUnitTypeId = _palletHandlingUnitType.Id,
            Counter = counter,
            LabelCode = prefix + counter.ToString(pattern)
        };
        // The new unit goes into the caller's list first so later Pack calls count its counter,
        // then it becomes this allocation's destination.
        HandlingUnits.Add(hu);
        DocumentLineAllocation.DestinationHandlingUnit = hu;
        StateHasChanged();
    }

    /// <summary>
    /// Edits already written to DocumentLineAllocation stay on that object, because the fields are
    /// bound to it directly.
    /// </summary>
    void Cancel() => MudDialog.Close();

    /// <summary>
    /// Returns the same allocation instance the dialog edited, wrapped in an Ok result.
    /// </summary>
    void Confirm() => MudDialog.Close(DialogResult.Ok(DocumentLineAllocation));
}
