/*
 * Creates a new document of the type named by the route code. OnInitializedAsync first checks that
 * the code, the current terminal and its series are present. It then loads the document type, the
 * "open" status and the location, driver and vehicle lists, and seeds DocumentModel with a fresh
 * Document. BuildRenderTree draws a header, a body whose fields depend on the type's
 * OperationType, and a Cancel/Confirm footer; Confirm stays disabled until ValidateFields accepts
 * the current selections. Picking an origin rebuilds the destination groups for internal and
 * external moves. Confirm saves through DocumentService and opens the saved document by its
 * barcode.
 */
namespace Server.Client.Pages;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Server.Client.Components;
using Server.Client.Dialogs;
using Server.Client.Services;
using Shared.Client.Interfaces;
using Shared.Common;
using Shared.Common.Models;
using Shared.Common.Validators;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Data.ValueObjects;
using Shared.Events.Interfaces;
using Shared.Interfaces;
using System.Text;

/// <summary>
/// The {DocTypeCode} segment binds to the DocTypeCode parameter, and GoBack and Confirm build their
/// /scan-terminal/Documents/... URLs from the same code.
/// </summary>
[Route("/Documents/{DocTypeCode}/new")]
public class DocumentNew : ComponentBase
{
    [Inject] private IVehicleService VehicleService { get; set; }
    [Inject] private ITerminalService TerminalService { get; set; }
    [Inject] private ISnackbar Snackbar { get; set; }
    [Inject] private ISupplierService SupplierService { get; set; }
    [Inject] private ISeriesService SeriesService { get; set; }
    [Inject] private IProductService ProductService { get; set; }
    [Inject] private IPackSpecProductService PackSpecProductService { get; set; }
    [Inject] private NavigationManager NavigationManager { get; set; }
    [Inject] private ILotTypeService LotTypeService { get; set; }
    [Inject] private ILotService LotService { get; set; }
    [Inject] private ILocationService LocationService { get; set; }
    [Inject] private LayoutService layoutService { get; set; }
    [Inject] private IJSRuntime JSRuntime { get; set; }
    [Inject] private IInventoryService InventoryService { get; set; }
    [Inject] private IHandlingUnitTypeService HandlingUnitTypeService { get; set; }
    [Inject] private IHandlingUnitService HandlingUnitService { get; set; }
    [Inject] private IEntityEventStore EntityEventStore { get; set; }
    [Inject] private IDriverService DriverService { get; set; }
    [Inject] private IDocumentTypeService DocumentTypeService { get; set; }
    [Inject] private IDocumentStatusService DocumentStatusService { get; set; }
    [Inject] private IDocumentService DocumentService { get; set; }
    [Inject] private IDialogService DialogService { get; set; }
    [Inject] private IApiClient apiClient { get; set; }

    #region Properties
    /// <summary>
    /// When true, the header shows a close button instead of the gear, and SettingsComponent is
    /// rendered at the top of the body.
    /// </summary>
    private bool isSettingsOpen;
    /// <summary>
    /// Set to true by OnInitializedAsync before its first await, so the first render emits only the
    /// page title; it is cleared once all lists are loaded.
    /// </summary>
    private bool isLoading;
    /// <summary>
    /// Assigned by the reference capture in BuildRenderTree each time the settings panel is
    /// rendered.
    /// </summary>
    private SettingsComponent settingsComponent;
    private DocumentType DocumentType;
    /// <summary>
    /// The status with code "open", which OnInitializedAsync puts on the new document.
    /// </summary>
    private DocumentStatus openDocumentStatus;

    /// <summary>
    /// Used only by ValidateHeader, which Save calls on the entity just before it is sent.
    /// </summary>
    DocumentValidator _documentValidator = new DocumentValidator();

    [Parameter]
    public string DocTypeCode { get; set; } = String.Empty;

    [CascadingParameter(Name = "ChangeLoaderVisibility")]
    public Action<bool> ChangeLoaderVisibility { get; set; }

    [CascadingParameter(Name = "OnTerminalSettingsClick")]
    public required EventCallback<MouseEventArgs> OnTerminalSettingsClick { get; set; }

    [CascadingParameter(Name = "CurrentTerminal")]
    public required Terminal CurrentTerminal { get; set; }

    /// <summary>
    /// Replaced in OnInitializedAsync by a model wrapping a new Document; the field selections
    /// write straight into it.
    /// </summary>
    DocumentModel DocumentModel = new DocumentModel();

    /// <summary>
    /// Maps each parent location to its child locations that have stock; the key is the Parent
    /// object of the group's first child. Filled once at start and used by the origin select.
    /// </summary>
    public Dictionary<Location, List<Location>> OriginLocations { get; set; } = new();

    /// <summary>
    /// Filled at start only for Incoming types; for Internal and External it is cleared and rebuilt
    /// each time the origin changes.
    /// </summary>
    public Dictionary<Location, List<Location>> DestinationLocations { get; set; } = new();

    /// <summary>
    /// Loaded for every type at start, but the driver and vehicle selects render only for External.
    /// </summary>
    public List<Driver> Drivers { get; set; } = new();

    public List<Vehicle> Vehicles { get; set; } = new();


    /// <summary>
    /// Before the type is loaded DocumentType is null, so the title reads just "Criar "; with a
    /// description such as "Entrada" it reads "Criar Entrada".
    /// </summary>
    string DocumentTitle { 
        get {
            return "Criar " + this.DocumentType?.Description;
        }
    }
    #endregion

    #region Conditions
    /// <summary>
    /// Read on every render to set Confirm's Disabled flag, so it reflects the latest selections
    /// after each callback re-render.
    /// </summary>
    bool CanConfirm
    {
        get
        {

            return ValidateFields();
        }
    }
    #endregion

    #region Layout

    /// <summary>
    /// Builds the page by hand. The sequence numbers are fixed literals that the renderer uses to
    /// match frames between renders, so they must stay constant for each call site and rise within
    /// this method; gaps are allowed.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(2, DocumentTitle)));
        builder.CloseComponent();

        // While loading, the page title is the only output, and the global loader is driven
        // through ChangeLoaderVisibility.
        if (isLoading)
        {
            return;
        }

        builder.OpenElement(3, "div");
        builder.AddAttribute(4, "style", "height: 100%; background:black; font-size: 12px");
        builder.OpenElement(5, "div");
        builder.AddAttribute(6, "class", "d-flex flex-column");
        builder.AddAttribute(7, "style", "height: 100%; width: 100%; max-width: 600px; margin: 0 auto; background:white");

        // Header: back button, title and settings toggle
        builder.OpenElement(8, "div");
        builder.AddAttribute(9, "class", "d-flex");
        builder.AddAttribute(10, "Style", "color: white; background:black");

        builder.OpenElement(11, "div");
        builder.OpenComponent<MudButton>(12);
        builder.AddComponentParameter(13, "Class", "rounded-0");
        builder.AddComponentParameter(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, GoBack));
        builder.AddComponentParameter(15, "Style", "width: 48px; height: 48px; min-width:0");
        builder.AddAttribute(16, "ChildContent", (RenderFragment)(icon => icon.AddMarkupContent(17, "<i class=\"fa-sharp fa-light fa-chevron-left\"></i>")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(19, "div");
        builder.AddAttribute(20, "class", "d-flex flex-grow-1 px-1 flex-column justify-content-center");
        builder.AddAttribute(21, "style", "font-size: 11px; overflow: hidden;");
        builder.OpenElement(22, "div");
        builder.OpenElement(23, "div");
        builder.AddAttribute(24, "style", "text-align: center; color: white; font-weight: bold; font-style: italic;");
        builder.AddContent(25, DocumentTitle);
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();

        builder.OpenElement(27, "div");
        // The close and gear buttons use distinct sequence numbers, so toggling replaces one
        // component with the other instead of updating it in place.
        if (isSettingsOpen)
        {
            builder.OpenComponent<MudButton>(28);
            builder.AddComponentParameter(29, "Class", "rounded-0");
            builder.AddComponentParameter(30, "Style", "width: 48px; height: 48px; min-width:0");
            builder.AddComponentParameter(31, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, CloseSettings));
            builder.AddAttribute(32, "ChildContent", (RenderFragment)(icon => icon.AddMarkupContent(33, "<i class=\"fa-sharp fa-light fa-xmark rounded-0\"></i>")));
            builder.CloseComponent();
        }
        else
        {
            builder.OpenComponent<MudButton>(34);
            builder.AddComponentParameter(35, "Class", "rounded-0");
            builder.AddComponentParameter(36, "Style", "width: 48px; height: 48px; min-width:0");
            builder.AddComponentParameter(37, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OpenSettings));
            builder.AddAttribute(38, "ChildContent", (RenderFragment)(icon => icon.AddMarkupContent(39, "<i class=\"fa-sharp fa-light fa-gear rounded-0\"></i>")));
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        // Body
        builder.OpenElement(41, "div");
        builder.AddAttribute(42, "class", "relative d-flex flex-column flex-grow-1");
        builder.AddAttribute(43, "style", "overflow: hidden");

        // The panel is inserted above the form inside the body; the form remains rendered beneath
        // it.
        if (isSettingsOpen)
        {
            builder.OpenComponent<SettingsComponent>(44);
            // Wraps the cascaded callback with this component as receiver, so a click in the
            // settings panel also re-renders this page.
            builder.AddComponentParameter(45, "OnTerminalSettingsClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnTerminalSettingsClick));
            builder.AddComponentReferenceCapture(46, value => settingsComponent = (SettingsComponent)value);
            builder.CloseComponent();
        }

        builder.OpenElement(47, "div");
        builder.AddAttribute(48, "class", "relative d-flex flex-column flex-grow-1");
        builder.AddAttribute(49, "style", " overflow: auto");
        builder.OpenElement(50, "div");
        builder.AddAttribute(51, "class", "p-3 d-flex flex-column flex-grow-1");
        builder.AddAttribute(52, "style", "overflow: hidden; color: #E5E7EB; background:#1F2937;");
        if (DocumentModel != null)
        {
            builder.OpenComponent<MudGrid>(53);
            // The grid's content comes from RenderDocumentFields, which decides the fields from
            // the operation type.
            builder.AddAttribute(54, "ChildContent", (RenderFragment)RenderDocumentFields);
            builder.CloseComponent();
        }
        builder.CloseElement();
        builder.CloseElement();

        // Footer: cancel and confirm
        builder.OpenElement(162, "div");
        builder.AddAttribute(163, "class", "d-flex justify-content-between p-1");
        builder.AddAttribute(164, "style", "color: #E5E7EB; background:#1F2937;");
        // An empty div on the left, so justify-content-between pushes the button group to the
        // right edge.
        builder.AddMarkupContent(165, "<div></div>");
        builder.OpenElement(166, "div");

        builder.OpenComponent<MudButton>(167);
        builder.AddComponentParameter(168, "Color", Color.Primary);
        builder.AddComponentParameter(169, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Cancel));
        builder.AddAttribute(170, "ChildContent", (RenderFragment)(text => text.AddContent(171, "Cancelar")));
        builder.CloseComponent();

        builder.OpenComponent<MudButton>(173);
        builder.AddComponentParameter(174, "Color", Color.Primary);
        builder.AddComponentParameter(175, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, Confirm));
        // Recomputed each render from CanConfirm, so completing the last required field enables
        // the button on the next render.
        builder.AddComponentParameter(176, "Disabled", !CanConfirm);
        builder.AddAttribute(177, "ChildContent", (RenderFragment)(text => text.AddContent(178, "Confirmar")));
        builder.CloseComponent();

        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Shows fields by operation type, matching what ValidateFields requires: Incoming shows
    /// supplier and destination, Outgoing shows origin and customer, Internal shows origin and
    /// destination, and External shows origin, destination, driver and vehicle.
    /// </summary>
    private void RenderDocumentFields(RenderTreeBuilder builder)
    {
        var operationType = DocumentModel.DocumentType.OperationType;

        if (operationType == OperationType.Incoming)
        {
            // Each region gets its own sequence-number space, so the helper methods can restart
            // their numbering at 0 without clashing with each other or with the outer builder.
            builder.OpenRegion(55);
            RenderSearchField(builder, "Fornecedor", DocumentModel.Supplier?.Name, SearchSupplier);
            builder.CloseRegion();
        }

        if (operationType == OperationType.Outgoing || operationType == OperationType.Internal || operationType == OperationType.External)
        {
            builder.OpenRegion(73);
            // The callback stores the new origin and then awaits OnOriginLocationChanged, which
            // rebuilds the destination groups from it.
            RenderLocationSelect(builder, "Armazem Origem", DocumentModel.OriginLocation,
                EventCallback.Factory.Create<Location>(this, async (Location value) =>
                {
                    DocumentModel.OriginLocation = value;
                    await OnOriginLocationChanged();
                }),
                OriginLocations);
            builder.CloseRegion();
        }

        if (operationType == OperationType.Internal || operationType == OperationType.External || operationType == OperationType.Incoming)
        {
            builder.OpenRegion(93);
            // Only stores the choice; the option groups come from init for Incoming and from
            // OnOriginLocationChanged for the other types.
            RenderLocationSelect(builder, "Armazem Destino", DocumentModel.DestinationLocation,
                EventCallback.Factory.Create<Location>(this, (Location value) =>
                {
                    DocumentModel.DestinationLocation = value;
                }),
                DestinationLocations);
            builder.CloseRegion();
        }

        if (operationType == OperationType.Outgoing)
        {
            builder.OpenRegion(113);
            RenderSearchField(builder, "Cliente", DocumentModel.Customer?.Name, SearchCustomer);
            builder.CloseRegion();
        }

        if (operationType == OperationType.External)
        {
            builder.OpenRegion(131);
            // Options are labelled by driver name; vehicles below are labelled by their Model.
            RenderSelect(builder, "Motorista", DocumentModel.Driver,
                EventCallback.Factory.Create<Driver>(this, (Driver value) =>
                {
                    DocumentModel.Driver = value;
                }),
                Drivers, driver => driver.Name);
            builder.CloseRegion();

            builder.OpenRegion(146);
            RenderSelect(builder, "Viatura", DocumentModel.Vehicle,
                EventCallback.Factory.Create<Vehicle>(this, (Vehicle value) =>
                {
                    DocumentModel.Vehicle = value;
                }),
                Vehicles, vehicle => vehicle.Model);
            builder.CloseRegion();
        }
    }

    /// <summary>
    /// Draws a read-only field showing the current name, with a list icon. A click runs onClick,
    /// which opens a search dialog, and the EventCallback re-renders this page with the chosen name
    /// once it completes.
    /// </summary>
    private void RenderSearchField(RenderTreeBuilder builder, string label, string? text, Func<Task> onClick)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(3);
            item.AddAttribute(4, "ChildContent", (RenderFragment)(caption => caption.AddContent(5, label)));
            item.CloseComponent();

            item.OpenComponent<MudField>(6);
            item.AddComponentParameter(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, onClick));
            item.AddComponentParameter(8, "readOnly", "true");
            item.AddComponentParameter(9, "Variant", Variant.Text);
            item.AddComponentParameter(10, "Adornment", Adornment.End);
            item.AddAttribute(11, "ChildContent", (RenderFragment)(field =>
            {
                field.OpenElement(12, "div");
                field.AddAttribute(13, "class", "d-flex justify-space-between cursor-pointer");
                field.OpenElement(14, "span");
                // When nothing has been chosen the text is null, and the span renders empty.
                field.AddContent(15, text);
                field.CloseElement();
                field.AddMarkupContent(16, "<i class='fa-sharp fa-light fa-list' style=\"font-size: 22px\"></i>");
                field.CloseElement();
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// For each group it adds a disabled header item with the parent's name, followed by selectable
    /// items for its children. For example, parent A with children A1 and A2 yields "A" (not
    /// selectable), "A1" and "A2".
    /// </summary>
    private static void RenderLocationSelect(RenderTreeBuilder builder, string label, Location? value, EventCallback<Location> valueChanged, Dictionary<Location, List<Location>> groups)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(3);
            item.AddAttribute(4, "ChildContent", (RenderFragment)(caption => caption.AddContent(5, label)));
            item.CloseComponent();

            item.OpenComponent<MudSelect<Location>>(6);
            item.AddComponentParameter(7, "Value", value);
            item.AddComponentParameter(8, "ValueChanged", valueChanged);
            item.AddComponentParameter(9, "ChildContent", (RenderFragment)(options =>
            {
                // Options appear in the dictionary's enumeration order; nothing here sorts them.
                foreach (var (parentLocation, locations) in groups)
                {
                    options.OpenComponent<MudSelectItem<Location>>(10);
                    options.AddComponentParameter(11, "Disabled", true);
                    options.AddComponentParameter(12, "Class", "select-group");
                    options.AddComponentParameter(13, "ChildContent", (RenderFragment)(group => group.AddContent(14, parentLocation.Name)));
                    options.CloseComponent();

                    foreach (var location in locations)
                    {
                        options.OpenComponent<MudSelectItem<Location>>(15);
                        options.AddComponentParameter(16, "Value", location);
                        options.AddComponentParameter(17, "ChildContent", (RenderFragment)(option => option.AddContent(18, location.Name)));
                        options.CloseComponent();
                    }
                }
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }

    /// <summary>
    /// A flat select over items, where the text delegate supplies each option's label and the item
    /// itself is the bound value.
    /// </summary>
    private static void RenderSelect<T>(RenderTreeBuilder builder, string label, T? value, EventCallback<T> valueChanged, IEnumerable<T> items, Func<T, string?> text)
    {
        builder.OpenComponent<MudItem>(0);
        builder.AddComponentParameter(1, "xs", 12);
        builder.AddAttribute(2, "ChildContent", (RenderFragment)(item =>
        {
            item.OpenComponent<MudText>(3);
            item.AddAttribute(4, "ChildContent", (RenderFragment)(caption => caption.AddContent(5, label)));
            item.CloseComponent();

            item.OpenComponent<MudSelect<T>>(6);
            item.AddComponentParameter(7, "Value", value);
            item.AddComponentParameter(8, "ValueChanged", valueChanged);
            item.AddComponentParameter(9, "ChildContent", (RenderFragment)(options =>
            {
                foreach (var entry in items)
                {
                    options.OpenComponent<MudSelectItem<T>>(10);
                    options.AddComponentParameter(11, "Value", entry);
                    options.AddComponentParameter(12, "ChildContent", (RenderFragment)(option => option.AddContent(13, text(entry))));
                    options.CloseComponent();
                }
            }));
            item.CloseComponent();
        }));
        builder.CloseComponent();
    }
    #endregion


    void GoBack()
    {
        // Client-side navigation (forceLoad false) back to the document list for the same type
        // code.
        NavigationManager.NavigateTo($"/scan-terminal/Documents/{DocTypeCode}", forceLoad: false);
    }

    /// <summary>
    /// The three guards return before isLoading is set, so on failure the loader is never shown and
    /// the user is sent back with an error snackbar.
    /// </summary>
    protected override async Task OnInitializedAsync()
    {
        if (string.IsNullOrEmpty(DocTypeCode))
        {
            Snackbar.Add("Erro interno: Tipo de documento não definido", Severity.Error, c => { c.SnackbarVariant = Variant.Filled; });
            GoBack();
            return;
        }
        if (CurrentTerminal == null)
        {
            Snackbar.Add("Erro interno: Terminal não definido", Severity.Error, c => { c.SnackbarVariant = Variant.Filled; });
            GoBack();
            return;
        }
        if (CurrentTerminal.Series == null)
        {
            Snackbar.Add("Erro interno: Serie não definida", Severity.Error, c => { c.SnackbarVariant = Variant.Filled; });
            GoBack();
            return;
        }

        isLoading = true;
        ChangeLoaderVisibility.Invoke(true);

        var documentTypes = await DocumentTypeService.GetAllAsync();
        // First throws if no document type has this code, and likewise below if no status has code
        // "open".
        this.DocumentType = documentTypes.First(dt => dt.Code == DocTypeCode);

        var documentStatus = await DocumentStatusService.GetAllAsync();
        this.openDocumentStatus = documentStatus.First(ds => ds.Code == "open");


        // The document starts with only type, series and status; the user's selections fill the
        // rest through DocumentModel.
        this.DocumentModel = new DocumentModel(new Document
        {
            DocumentType = this.DocumentType,
            Series = this.CurrentTerminal.Series,
            DocumentStatus = this.openDocumentStatus
        });


        // Parent is included so the grouping can read it; locations without a parent are dropped.
        // For example, X and Y under W1, Z under W2, and W1 at the top give {W1: [X, Y], W2: [Z]}.
        var originLocations = await LocationService.GetAllAsync(new LocationFilter() { HasStock = true }, ["Parent"]);
        this.OriginLocations = originLocations.Where(l => l.Parent != null)
                .GroupBy(l => l.Parent.Id)
                .ToDictionary(g => g.First().Parent, g => g.ToList());


        this.Drivers = await DriverService.GetAllAsync();
        this.Vehicles = await VehicleService.GetAllAsync();

        // Only Incoming types get destinations at start; for the other types they depend on the
        // chosen origin.
        if (DocumentModel.DocumentType.OperationType == OperationType.Incoming)
        {


            var destinationLocations = await LocationService.GetAllAsync(new LocationFilter() { HasStock = true }, ["Parent"]);
            this.DestinationLocations = destinationLocations.Where(l => l.Parent != null)
                .GroupBy(l => l.Parent.Id)
                .ToDictionary(g => g.First().Parent, g => g.ToList());
        }

        // Reached only when every await succeeds; an exception leaves the loader visible and the
        // page rendering only its title.
        isLoading = false;
        ChangeLoaderVisibility.Invoke(false);
    }


    /// <summary>
    /// Rebuilds DestinationLocations from the new origin and re-renders. Errors from the location
    /// service are caught and reported in a snackbar rather than passed to the render callback.
    /// </summary>
    private async Task OnOriginLocationChanged()
    {
        try
        {
            Console.WriteLine($"OnOriginLocationChanged - Document.OriginLocation: {DocumentModel.OriginLocation?.Name}");

            // Cleared first, so a previous origin's destinations never remain; a null origin
            // leaves the list empty.
            this.DestinationLocations = new();

            if (DocumentModel.OriginLocation == null)
            {
                StateHasChanged();
                return;
            }

            if (DocumentModel.DocumentType.OperationType == OperationType.Internal)
            {
                // Internal moves stay under the same parent: stocked siblings of the origin,
                // excluding the origin itself. For example, origin A1 under A with children A1, A2
                // and A3 gives {A: [A2, A3]}.
                var locations = await LocationService.GetAllAsync(
                    new LocationFilter()
                    {
                        ParentId = DocumentModel.OriginLocation.ParentId,
                        HasStock = true
                    }
                    , include: ["Parent"]);

                this.DestinationLocations = locations
                        .Where(l => l.Id != DocumentModel.OriginLocation.Id)
                        .GroupBy(l => l.Parent.Id)
                        .ToDictionary(g => g.First().Parent, g => g.ToList());


                Console.WriteLine($"DestinationLocations.Count: {DestinationLocations.Count()}");

                StateHasChanged();

                return;
            }

            if (DocumentModel.DocumentType.OperationType == OperationType.External)
            {
                // External moves go to any stocked location under a different parent. For example,
                // with origin A1 under A, the locations under A are excluded and those under B and
                // C are kept, grouped by parent.
                var locations = await LocationService.GetAllAsync(
                   new LocationFilter()
                   {
                       HasStock = true
                   }
                   , include: ["Parent"]);

                this.DestinationLocations = locations
                        .Where(l => l.Parent != null && l.ParentId != DocumentModel.OriginLocation.ParentId)
                        .GroupBy(l => l.Parent.Id)
                        .ToDictionary(g => g.First().Parent, g => g.ToList());


                Console.WriteLine($"DestinationLocations.Count: {DestinationLocations.Count()}");
                StateHasChanged();
                return;
            }
        }
        catch (Exception ex)
        {
            Snackbar.Add("Erro interno : " + ex.Message, Severity.Error, c => { c.SnackbarVariant = Variant.Filled; });
        }
    }

    /// <summary>
    /// Opens a full-screen supplier search. When a Supplier comes back, it reloads that supplier by
    /// id together with its product-type and laying-house children; a cancelled dialog leaves the
    /// current supplier unchanged.
    /// </summary>
    private async Task SearchSupplier()
    {
        var options = new DialogOptions { FullScreen = true };
        var parameters = new DialogParameters<SupplierSearchDialog>();
        var dialog = await DialogService.ShowAsync<SupplierSearchDialog>(null, parameters, options);
        var result = await dialog.Result;

        // The type pattern alone already fails on null Data, so any result that is not a Supplier
        // is ignored.
        if (result != null && result.Data != null && result.Data is Supplier supplier)
        {
            string[] includeChildren = ["SupplierProductTypes", "SupplierLayingHouses"];
            // Id is nullable, and Value throws if the returned supplier has no id.
            var fullSupplier = await SupplierService.FindByIdAsync(supplier.Id.Value, include: includeChildren);

            this.DocumentModel.Supplier = fullSupplier;
        }
    }
    /// <summary>
    /// Same dialog flow as SearchSupplier, but the returned Customer is stored as is, without
    /// reloading it.
    /// </summary>
    private async Task SearchCustomer()
    {
        var options = new DialogOptions { FullScreen = true };
        var parameters = new DialogParameters<CustomerSearchDialog>();
        var dialog = await DialogService.ShowAsync<CustomerSearchDialog>(null, parameters, options);
        var result = await dialog.Result;

        if (result != null && result.Data != null && result.Data is Customer customer)
        {
            this.DocumentModel.Customer = customer;
        }
    }

    #region Settings


    /// <summary>
    /// Both handlers flip the flag and re-render, which swaps the header button and shows or hides
    /// the settings panel.
    /// </summary>
    protected void OpenSettings()
    {
        isSettingsOpen = true;
        StateHasChanged();
    }
    protected void CloseSettings()
    {
        isSettingsOpen = false;
        StateHasChanged();
    }
    #endregion

    #region Validations

    /// <summary>
    /// Runs the header rules on the assembled entity; on failure it shows the validator's reason in
    /// a snackbar and returns false, so Save stops before calling the service.
    /// </summary>
    protected bool ValidateHeader(Document document)
    {
        var validation = _documentValidator.ValidateHeader(document);
        if (!validation.IsValid)
        {
            Snackbar.Add(validation.Reason, Severity.Error, c => { c.SnackbarVariant = Variant.Filled; });
            return false;
        }
        return true;
    }
    #endregion

    #region Buttons

    /// <summary>
    /// Leaves without saving; the in-memory model is discarded.
    /// </summary>
    void Cancel()
    {
        GoBack();
    }

    /// <summary>
    /// Returns whether the fields required for the current operation type are filled. An operation
    /// type outside the four listed throws, both during rendering through CanConfirm and in
    /// Confirm.
    /// </summary>
    bool ValidateFields()
    {

        return this.DocumentModel.DocumentType.OperationType switch
        {
            OperationType.Incoming =>
            // Inbound: DestinationLocation, Supplier são obrigatórios
            DocumentModel.Supplier != null &&
            DocumentModel.DestinationLocation != null,

            OperationType.Outgoing =>
                // Outbound: OriginLocation, Customer são obrigatórios
                DocumentModel.OriginLocation != null &&
                DocumentModel.Customer != null,

            OperationType.Internal =>
                // Movement: OriginLocation, DestinationLocation são obrigatórios
                DocumentModel.OriginLocation != null &&
                DocumentModel.DestinationLocation != null,

            OperationType.External =>
            // Transport: OriginLocation, DestinationLocation, Driver, Vehicle são obrigatórios
            DocumentModel.OriginLocation != null &&
            DocumentModel.DestinationLocation != null &&
            DocumentModel.Driver != null &&
            DocumentModel.Vehicle != null,

            _ => throw new ArgumentOutOfRangeException()
        };
    }

    /// <summary>
    /// Checks the fields again, then saves. A null result (validation failure or error, already
    /// reported to the user) keeps the page open; otherwise it navigates to the saved document by
    /// the barcode the service returned.
    /// </summary>
    async Task Confirm()
    {
        if (!ValidateFields())
        {
            return;
        }

        var document = await Save();

        if (document is null)
        {
            return;
        }

        NavigationManager.NavigateTo($"/scan-terminal/Documents/{DocTypeCode}/{document.Barcode}", forceLoad: false);
    }


    /// <summary>
    /// Builds the entity from the model, stamps today's date, validates the header and sends it. It
    /// returns the saved document, or null after a validation message or an error dialog.
    /// </summary>
    protected async Task<Document?> Save()
    {
        try
        {
            if (DocumentModel == null)
            {
                return null;
            }

            var document = DocumentModel.GetEntity();
            // DateTime.Today is the local date on the client with the time at midnight.
            document.Date = DateTime.Today;

            if (!ValidateHeader(document))
            {
                return null;
            }

            return await this.DocumentService.SaveDocumentAsync(document);
        }
        catch (Exception ex)
        {
            // The full message and stack trace go to the browser console through JS interop before
            // the user sees the dialog.
            await JSRuntime.InvokeVoidAsync("console.error", $"[Save Error] {ex.Message}\n{ex.StackTrace}");
            StringBuilder sb = new StringBuilder();

            // Walks the InnerException chain. For example, an outer "Save failed" wrapping
            // "Timeout" produces two lines, outermost first.
            while (ex != null)
            {
                sb.AppendLine(ex.Message);
                ex = ex.InnerException;
            }
            // Awaited, so Save returns null only after the user dismisses the dialog.
            await this.DialogService.ShowMessageBox("Erro", $"Erro: {sb.ToString()}", "OK");
            return null;
        }
    }
    #endregion
}
