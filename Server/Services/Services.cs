/*
 * Implements the data services over AppDbContext. The simple lookup services only inherit
 * GetAllAsync from EntityService. The others build LINQ queries that EF translates. Include paths
 * are applied first, then one Where per filter field, and a null field turns that condition off.
 * DocumentService also numbers new documents, builds their barcodes and saves documents.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Client.Interfaces;
using Shared.Data.DbContexts;
using Shared.Data.Entities;
using Shared.Data.Filters;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Server.Services;

/// <summary>
/// These classes add nothing beyond the inherited unfiltered GetAllAsync.
/// </summary>
public class VehicleService(AppDbContext db) : EntityService<Vehicle>(db), IVehicleService;
public class DriverService(AppDbContext db) : EntityService<Driver>(db), IDriverService;
public class DocumentTypeService(AppDbContext db) : EntityService<DocumentType>(db), IDocumentTypeService;
public class DocumentStatusService(AppDbContext db) : EntityService<DocumentStatus>(db), IDocumentStatusService;
public class UOMService(AppDbContext db) : EntityService<UOM>(db), IUOMService;
public class HandlingUnitTypeService(AppDbContext db) : EntityService<HandlingUnitType>(db), IHandlingUnitTypeService;
public class TerminalService(AppDbContext db) : EntityService<Terminal>(db), ITerminalService;
public class CustomerService(AppDbContext db) : EntityService<Customer>(db), ICustomerService;

public class SupplierService(AppDbContext db) : EntityService<Supplier>(db), ISupplierService
{
    /// <summary>
    /// Returns null when no supplier has the id.
    /// </summary>
    public Task<Supplier?> FindByIdAsync(int id, string[] include) =>
        Db.Suppliers.IncludePaths(include).FirstOrDefaultAsync(s => s.Id == id);
}

public class LotService(AppDbContext db) : ILotService
{
    /// <summary>
    /// A null ProductId returns every lot. For example, ProductId 5 returns only the lots of
    /// product 5.
    /// </summary>
    public Task<List<Lot>> GetAllAsync(LotFilter filter) =>
        db.Lots.Where(l => filter.ProductId == null || l.ProductId == filter.ProductId).ToListAsync();
}

public class LocationService(AppDbContext db) : ILocationService
{
    /// <summary>
    /// The conditions combine with AND. For example, HasStock true with ParentId null returns every
    /// location that holds stock, at any level of the tree.
    /// </summary>
    public Task<List<Location>> GetAllAsync(LocationFilter filter, string[] include) =>
        db.Locations.IncludePaths(include)
            .Where(l => filter.HasStock == null || l.HasStock == filter.HasStock)
            .Where(l => filter.ParentId == null || l.ParentId == filter.ParentId)
            .ToListAsync();
}

public class DocumentService(AppDbContext db) : IDocumentService
{
    /// <summary>
    /// Filtering on the type code goes through the DocumentType navigation, so EF joins the type
    /// table. Results come back in ascending Id order.
    /// </summary>
    public Task<List<Document>> GetAllAsync(DocumentFilter filter, string[] include) =>
        db.Documents.IncludePaths(include)
            .Where(d => filter.DocumentTypeCode == null || d.DocumentType!.Code == filter.DocumentTypeCode)
            .Where(d => filter.Barcode == null || d.Barcode == filter.Barcode)
            .OrderBy(d => d.Id)
            .ToListAsync();

    // Inserts a new document with the next number of its type and series, or saves the changes of a loaded one;
    // the rows it refers to are attached as they are, never inserted again.
    public async Task<Document> SaveDocumentAsync(Document document)
    {
        // A null Id marks a new document. Otherwise only SaveChangesAsync runs, so the document
        // must already be tracked by this context for its edits to be written.
        if (document.Id == null)
        {
            // The cast to int? makes MaxAsync return null instead of throwing when the type and
            // series have no documents yet. DocumentType and Series must both be set.
            var last = await db.Documents
                .Where(d => d.DocumentType!.Id == document.DocumentType!.Id && d.Series!.Id == document.Series!.Id)
                .MaxAsync(d => (int?)d.Number);
            // For example, a last number of 41 gives 42, and no earlier document gives 1.
            document.Number = (last ?? 0) + 1;
            // The barcode joins the type code, the series code and the number padded to six
            // digits. For example, type "GR", series "A" and number 42 give "GRA000042". Numbers
            // above 999999 print in full.
            document.Barcode = $"{document.DocumentType!.Code}{document.Series!.Code}{document.Number:D6}";
            // Attach adds entities with no key value, so the document and any new lines are
            // inserted. Referenced rows that already have an Id are tracked as unchanged.
            db.Attach(document);
        }
        await db.SaveChangesAsync();
        return document;
    }
}

public class SeriesService : ISeriesService;
public class ProductService : IProductService;
public class PackSpecProductService : IPackSpecProductService;
public class LotTypeService : ILotTypeService;
public class InventoryService : IInventoryService;
public class HandlingUnitService : IHandlingUnitService;
public class ApiClient : IApiClient;
public class EntityEventStore : IEntityEventStore;
