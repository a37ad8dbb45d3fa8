/*
 * Lists the documents of one type, named by the DocTypeCode route segment. Whenever parameters are
 * set, it reads all document types to find this one's description for the header. It then loads
 * the documents of that type with their supplier, customer and both locations. Each row shows the
 * barcode and a summary and opens the detail page; the bottom button opens the page for creating a
 * new document of this type.
 */
namespace Server.Client.Pages;

using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using MudBlazor;
using Server.Client.Components;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Interfaces;

[Route("/Documents/{DocTypeCode}")]
public class DocumentList : ComponentBase
{
    [Inject] private IDocumentTypeService DocumentTypeService { get; set; } = null!;
    [Inject] private IDocumentService DocumentService { get; set; } = null!;
    [Inject] private NavigationManager NavigationManager { get; set; } = null!;
    [Inject] private IJSRuntime JSRuntime { get; set; } = null!;

    [Parameter]
    public string DocTypeCode { get; set; } = String.Empty;

    private DocumentType? documentType;
    private List<Document> documents = [];

    protected override async Task OnParametersSetAsync()
    {
        var documentTypes = await DocumentTypeService.GetAllAsync();
        // An unknown code leaves documentType null, so the header has no title, while the list is
        // still loaded by the code.
        documentType = documentTypes.FirstOrDefault(dt => dt.Code == DocTypeCode);
        documents = await DocumentService.GetAllAsync(new DocumentFilter { DocumentTypeCode = DocTypeCode },
            ["Supplier", "Customer", "OriginLocation", "DestinationLocation"]);
    }

    /// <summary>
    /// Shows the date, then the first party present: the supplier's name, else the customer's, else
    /// origin and destination, e.g. "Avícola do Vale" or "Norte - Câmara 1 → Sul - Cais". A null
    /// Date leaves only the separating space.
    /// </summary>
    private static string Describe(Document document) =>
        $"{document.Date:dd/MM/yyyy} " + (document.Supplier?.Name ?? document.Customer?.Name
            ?? $"{document.OriginLocation?.Name} → {document.DestinationLocation?.Name}");

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column");
        builder.AddAttribute(2, "style", "height: 100%; width: 100%; max-width: 600px; margin: 0 auto; color: #E5E7EB; background:#1F2937;");

        builder.OpenComponent<HeaderBar>(3);
        builder.AddComponentParameter(4, "Title", documentType?.Description);
        // Goes back through browser history, unlike the detail page, which navigates to a fixed
        // URL, so the user returns to whatever page came before.
        builder.AddComponentParameter(5, "OnBack", EventCallback.Factory.Create<MouseEventArgs>(this, () => JSRuntime.InvokeVoidAsync("history.back").AsTask()));
        builder.CloseComponent();

        builder.OpenElement(6, "div");
        builder.AddAttribute(7, "class", "flex-grow-1");
        builder.AddAttribute(8, "style", "overflow: auto");
        builder.OpenComponent<MudList<Document>>(9);
        builder.AddComponentParameter(10, "ChildContent", (RenderFragment)(list =>
        {
            foreach (var document in documents)
            {
                list.OpenComponent<MudListItem<Document>>(0);
                list.AddComponentParameter(1, "Text", document.Barcode);
                list.AddComponentParameter(2, "SecondaryText", Describe(document));
                // document is the foreach variable, captured per iteration, so each row links to
                // its own barcode.
                list.AddComponentParameter(3, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
                    () => NavigationManager.NavigateTo($"/scan-terminal/Documents/{DocTypeCode}/{document.Barcode}")));
                list.CloseComponent();
            }
        }));
        builder.CloseComponent();
        builder.CloseElement();

        builder.OpenElement(11, "div");
        builder.AddAttribute(12, "class", "d-flex justify-end p-1");
        builder.OpenComponent<MudButton>(13);
        builder.AddComponentParameter(14, "Color", Color.Primary);
        builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this,
            () => NavigationManager.NavigateTo($"/scan-terminal/Documents/{DocTypeCode}/new")));
        builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(text => text.AddContent(0, "Novo")));
        builder.CloseComponent();
        builder.CloseElement();

        builder.CloseElement();
    }
}
