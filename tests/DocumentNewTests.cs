/*
 * Tests document creation through the rendered app, the barcode numbering done by
 * SaveDocumentAsync, and DocumentValidator's header rules. The UI tests open the new-document page
 * for a type code and drive MudBlazor fields, dialogs and selects. They then check the URL, the
 * markup, the snackbars, or the saved rows read through a fresh context. The names, barcodes and
 * counts they expect come from the seeded data.
 */
using Bunit;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MudBlazor;
using Shared.Common.Validators;
using Shared.Data.Entities;
using Shared.Data.ValueObjects;
using Shared.Interfaces;
using Xunit;

namespace Tests;

public class DocumentNewTests : AppTest
{
    [Fact]
    public void CreatesAnIncomingDocumentThroughTheSupplierDialog()
    {
        var app = Open("/Documents/ENT/new");
        app.WaitForAssertion(() => Assert.Contains("Criar Entrada", app.Markup));
        // Before any field is filled, the last button on the page is disabled.
        Assert.True(app.FindAll("button").Last().HasAttribute("disabled"));

        // Clicking the first field opens the supplier search, and typing "vale" must filter out
        // the other supplier before a row is picked.
        app.Find(".mud-field").Click();
        app.WaitForElement(".mud-dialog input").Input("vale");
        app.WaitForAssertion(() => Assert.DoesNotContain("Quinta das Galinhas", app.Markup));
        Click(app, "Avícola do Vale", ".mud-list-item");
        // The MudSelect is opened with a mouse-down event, not a click.
        app.Find("div.mud-select .mud-input-control").MouseDown();
        Click(app, "Norte - Câmara 1", ".mud-list-item");
        Click(app, "Confirmar");

        // The barcode joins type code ENT, series code A and a six-digit running number, as the
        // saved codes checked below confirm.
        app.WaitForAssertion(() => Assert.EndsWith("/scan-terminal/Documents/ENT/ENTA000002", Uri));
        var saved = Database().Documents.Include(d => d.DocumentType).Include(d => d.Series).Include(d => d.DocumentStatus)
            .Include(d => d.Supplier).Include(d => d.DestinationLocation).Single(d => d.Barcode == "ENTA000002");
        // A tuple compares the four values in one assertion and reports them together when it
        // fails.
        Assert.Equal(("ENT", "A", "open", DateTime.Today), (saved.DocumentType!.Code, saved.Series!.Code, saved.DocumentStatus!.Code, saved.Date!.Value));
        Assert.Equal(("Avícola do Vale", "Norte - Câmara 1"), (saved.Supplier!.Name, saved.DestinationLocation!.Name));
    }

    [Fact]
    public void TerminalPickedInTheSettingsWithoutSeriesSendsTheNewDocumentBack()
    {
        var app = Open("/Documents/ENT/new");
        app.WaitForAssertion(() => Assert.Contains("Criar Entrada", app.Markup));
        // The second button toggles the settings panel. Its Terminal button opens the picker, and
        // picking T2 then toggling again closes the panel.
        app.FindAll("button")[1].Click();
        Click(app, "Terminal");
        Click(app, "T2", ".mud-list-item");
        app.FindAll("button")[1].Click();
        Assert.DoesNotContain(">Terminal<", app.Markup);

        // Leaving and re-entering the page makes it start again with the newly cascaded terminal
        // T2, which has no series.
        var navigation = Services.GetRequiredService<Microsoft.AspNetCore.Components.NavigationManager>();
        navigation.NavigateTo("/Documents/ENT");
        navigation.NavigateTo("/Documents/ENT/new");

        // The page refuses to create the document: it returns to the list and shows an
        // internal-error snackbar about the missing series.
        app.WaitForAssertion(() => Assert.EndsWith("/scan-terminal/Documents/ENT", Uri));
        Assert.Contains(Services.GetRequiredService<ISnackbar>().ShownSnackbars, s => s.Message == "Erro interno: Serie não definida");
    }

    [Theory]
    [InlineData("TRF", "Norte - Câmara 2", "Sul - Cais")]
    [InlineData("TRP", "Sul - Cais", "Norte - Câmara 2")]
    public void DestinationsFollowTheOrigin(string code, string offered, string notOffered)
    {
        // Choosing an origin narrows the destination select. TRF offers Norte - Câmara 2 and not
        // Sul - Cais, TRP the reverse, and neither offers the origin itself.
        var app = Open($"/Documents/{code}/new");
        app.WaitForElement("div.mud-select .mud-input-control").MouseDown();
        Click(app, "Norte - Câmara 1", ".mud-list-item");
        app.FindAll("div.mud-select .mud-input-control")[1].MouseDown();

        app.WaitForAssertion(() => Assert.Contains(app.FindAll(".mud-popover-open .mud-list-item"), i => i.TextContent == offered));
        Assert.DoesNotContain(app.FindAll(".mud-popover-open .mud-list-item"), i => i.TextContent == notOffered || i.TextContent == "Norte - Câmara 1");
    }

    [Fact]
    public async Task SaveNumbersEachTypeAndSeriesWithoutInsertingWhatTheDocumentRefersTo()
    {
        // The referenced rows come from a separate context, so the saved documents point at rows
        // that already exist. The count check below shows that none of them was inserted again.
        using var references = Database();
        var service = Services.GetRequiredService<IDocumentService>();
        Task<Document> Save(string code) => service.SaveDocumentAsync(new Document
        {
            DocumentType = references.DocumentTypes.Single(t => t.Code == code),
            Series = references.Series.Single(),
            DocumentStatus = references.DocumentStatuses.Single(),
            OriginLocation = references.Locations.Include(l => l.Parent).Single(l => l.Id == 3),
            Date = DateTime.Today
        });

        // Each type and series pair keeps its own counter: SAI goes 2 then 3, while TRF starts at
        // 1.
        Assert.Equal("SAIA000002", (await Save("SAI")).Barcode);
        Assert.Equal("SAIA000003", (await Save("SAI")).Barcode);
        Assert.Equal("TRFA000001", (await Save("TRF")).Barcode);
        // Three saves on top of two seeded documents give 5, and locations and document types keep
        // their seeded counts.
        Assert.Equal((5, 6, 4), (Database().Documents.Count(), Database().Locations.Count(), Database().DocumentTypes.Count()));
    }

    /// <summary>
    /// Each entry sets one header reference to a new empty object, which is all the validator needs
    /// to treat it as present.
    /// </summary>
    private static readonly Dictionary<string, Action<Document>> Fields = new()
    {
        ["Supplier"] = d => d.Supplier = new(),
        ["Customer"] = d => d.Customer = new(),
        ["OriginLocation"] = d => d.OriginLocation = new(),
        ["DestinationLocation"] = d => d.DestinationLocation = new(),
        ["Driver"] = d => d.Driver = new(),
        ["Vehicle"] = d => d.Vehicle = new(),
    };

    [Theory]
    [InlineData(OperationType.Incoming, "Supplier", "DestinationLocation")]
    [InlineData(OperationType.Outgoing, "OriginLocation", "Customer")]
    [InlineData(OperationType.Internal, "OriginLocation", "DestinationLocation")]
    [InlineData(OperationType.External, "OriginLocation", "DestinationLocation", "Driver", "Vehicle")]
    public void ValidateHeaderAsksForTheFieldsOfItsOperationType(OperationType operationType, params string[] required)
    {
        var validator = new DocumentValidator();
        // Builds a header with type, series, status and date, plus only the named references.
        Document Header(IEnumerable<string> fields)
        {
            var document = new Document { DocumentType = new() { OperationType = operationType }, Series = new(), DocumentStatus = new(), Date = DateTime.Today };
            foreach (var field in fields) Fields[field](document);
            return document;
        }

        // Leaving out any single required field must produce a reason. With every field present
        // the header is valid, and clearing the series gives the series message.
        foreach (var missing in required)
        {
            Assert.NotNull(validator.ValidateHeader(Header(required.Where(f => f != missing))).Reason);
        }
        var complete = Header(required);
        Assert.True(validator.ValidateHeader(complete).IsValid);
        complete.Series = null;
        Assert.Equal("Série não definida", validator.ValidateHeader(complete).Reason);
    }
}
