/*
 * Drives the scan terminal's document pages through a rendered Routes component. Each test opens a
 * URL with Open, clicks list items or buttons by their text, and then checks the markup, the
 * dialog inputs, the snackbar service or the saved database rows. OpenAllocation is the shared way
 * into an allocation dialog. Pack and Quantity pick elements inside that dialog, so they only work
 * after OpenAllocation has returned.
 */
using AngleSharp.Dom;
using Bunit;
using Microsoft.EntityFrameworkCore;
using MudBlazor;
using Microsoft.Extensions.DependencyInjection;
using Server.Client;
using Xunit;

namespace Tests;

public class DocumentPageTests : AppTest
{
    [Fact]
    public void ListShowsTheDocumentsOfItsTypeAndOpensOne()
    {
        var app = Open("/Documents/ENT");
        app.WaitForAssertion(() => Assert.Contains("Quinta das Galinhas", app.Markup));
        // SAIA000001 is a document of another type, so its absence shows the list is filtered by
        // the ENT segment of the route.
        Assert.DoesNotContain("SAIA000001", app.Markup);

        Click(app, "ENTA000001", ".mud-list-item");
        Assert.EndsWith("/scan-terminal/Documents/ENT/ENTA000001", Uri);
    }

    private IRenderedComponent<Routes> OpenAllocation(string document, string allocation)
    {
        // The first three characters of the document number are its type segment, so ENTA000001
        // opens /Documents/ENT/ENTA000001.
        var app = Open($"/Documents/{document[..3]}/{document}");
        Click(app, allocation, ".mud-list-item");
        // Waiting for the dialog actions keeps later Find calls from running before the dialog has
        // rendered.
        app.WaitForElement(".mud-dialog-actions");
        return app;
    }

    /// <summary>
    /// Find returns the first match, so this presses the first button in the dialog actions row.
    /// </summary>
    private static void Pack(IRenderedComponent<Routes> app) => app.Find(".mud-dialog-actions button").Click();

    private static IElement Quantity(IRenderedComponent<Routes> app) => app.Find(".mud-dialog input");

    [Fact]
    public void AllocationPackedAndChangedIsSavedOnConfirm()
    {
        var app = OpenAllocation("ENTA000001", "300 Unidade");
        Pack(app);
        Click(app, "+1");
        Click(app, "Confirmar");

        // The allocation started at 300, so packing and adding one before confirming gives 301.
        // The database row with Id 1 must then hold that quantity and the PAL0001 unit created by
        // packing.
        app.WaitForAssertion(() => Assert.Contains("301 Unidade", app.Markup));
        var saved = Database().DocumentLineAllocations.Include(a => a.DestinationHandlingUnit).Single(a => a.Id == 1);
        Assert.Equal((301m, "PAL0001"), (saved.Quantity, saved.DestinationHandlingUnit!.LabelCode));
    }

    [Theory]
    [InlineData("ENTA000001", "300 Unidade", "PAL0001")]
    [InlineData("SAIA000001", "20 Caixa", "SSCC00000001")]
    public void PackLabelsOnePalletByOperationType(string document, string allocation, string label)
    {
        var app = OpenAllocation(document, allocation);
        Pack(app);
        // The label depends on the document type: PAL0001 for the ENT document and SSCC00000001
        // for the SAI one.
        Assert.Contains(app.FindAll(".mud-dialog input"), input => input.GetAttribute("value") == label);

        // Packing the same allocation a second time must show the Já paletizado snackbar.
        Pack(app);
        Assert.Contains(Services.GetRequiredService<ISnackbar>().ShownSnackbars, s => s.Message == "Já paletizado");
    }

    [Fact]
    public void QuantityButtonsStopAtZeroAndAddTheDifference()
    {
        var app = OpenAllocation("ENTA000001", "300 Unidade");
        // Starting at 300, the 60 button gives 360. Pressing 0 and then -1 leaves 0, so the value
        // never goes below zero. From 0, the 360 button reaches 360.
        Click(app, "60");
        Assert.Equal("360", Quantity(app).GetAttribute("value"));
        Click(app, "0");
        Click(app, "-1");
        Assert.Equal("0", Quantity(app).GetAttribute("value"));
        Click(app, "360");
        Assert.Equal("360", Quantity(app).GetAttribute("value"));
    }

    [Theory]
    [InlineData("SAIA000001", "20 Caixa", "Volume Origem,Lote", "Código Lote Fornecedir")]
    [InlineData("ENTA000001", "300 Unidade", "Código Lote Fornecedir,Data de Postura,Código de Produtor", "Volume Origem,Lote")]
    [InlineData("ENTA000001", "10 Unidade", "Volume Destino", "Volume Origem,Lote,Código Lote Fornecedir,Data de Postura")]
    public void FieldsFollowTheOperationAndTheProduct(string document, string allocation, string shown, string hidden)
    {
        // Captions are the paragraph texts in the dialog content. Each data row lists captions
        // that must appear and captions that must not, and these differ between the two ENT
        // allocations as well as between document types.
        var captions = OpenAllocation(document, allocation).FindAll(".mud-dialog-content p").Select(p => p.TextContent).ToList();
        Assert.All(shown.Split(','), caption => Assert.Contains(caption, captions));
        Assert.All(hidden.Split(','), caption => Assert.DoesNotContain(caption, captions));
    }
}
