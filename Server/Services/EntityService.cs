/*
 * Holds the shared plumbing of the data services. A generic base reads every row of one entity
 * set. An extension applies a list of string include paths to a query. A registration method adds
 * every service as scoped. A startup step creates and seeds a database. Scoped services resolved
 * in the same scope share one AppDbContext.
 */
using Microsoft.EntityFrameworkCore;
using Server.Client.Services;
using Shared.Client.Interfaces;
using Shared.Data.DbContexts;
using Shared.Events.Interfaces;
using Shared.Interfaces;

namespace Server.Services;

/// <summary>
/// GetAllAsync issues one query for every row of T, with no filter or order. Derived services reach
/// the context through Db.
/// </summary>
public class EntityService<T>(AppDbContext db) where T : class
{
    protected AppDbContext Db => db;

    public Task<List<T>> GetAllAsync() => db.Set<T>().ToListAsync();
}

public static class QueryableExtensions
{
    /// <summary>
    /// Folds the paths over the query, each one passed to EF's string-based Include. For example,
    /// ["Parent"] gives query.Include("Parent"), and an empty array returns the query unchanged. A
    /// path that names no navigation fails only when the query runs.
    /// </summary>
    public static IQueryable<T> IncludePaths<T>(this IQueryable<T> query, string[] include) where T : class =>
        include.Aggregate(query, (current, path) => current.Include(path));
}

public static class AppServices
{
    /// <summary>
    /// Every service is scoped. In interactive server mode a scope lasts as long as the circuit, so
    /// a user's services share one context for that time.
    /// </summary>
    public static IServiceCollection AddAppServices(this IServiceCollection services) => services
        .AddScoped<IVehicleService, VehicleService>()
        .AddScoped<IDriverService, DriverService>()
        .AddScoped<IDocumentTypeService, DocumentTypeService>()
        .AddScoped<IDocumentStatusService, DocumentStatusService>()
        .AddScoped<IUOMService, UOMService>()
        .AddScoped<IHandlingUnitTypeService, HandlingUnitTypeService>()
        .AddScoped<ITerminalService, TerminalService>()
        .AddScoped<ICustomerService, CustomerService>()
        .AddScoped<ISupplierService, SupplierService>()
        .AddScoped<ILotService, LotService>()
        .AddScoped<ILocationService, LocationService>()
        .AddScoped<IDocumentService, DocumentService>()
        .AddScoped<ISeriesService, SeriesService>()
        .AddScoped<IProductService, ProductService>()
        .AddScoped<IPackSpecProductService, PackSpecProductService>()
        .AddScoped<ILotTypeService, LotTypeService>()
        .AddScoped<IInventoryService, InventoryService>()
        .AddScoped<IHandlingUnitService, HandlingUnitService>()
        .AddScoped<IApiClient, ApiClient>()
        .AddScoped<IEntityEventStore, EntityEventStore>()
        .AddScoped<LayoutService>();

    // The SQLite stand-in: created from the model when missing, then filled from stubs/seed.sql.
    public static void CreateAndSeed(this AppDbContext db, string seedFile)
    {
        // EnsureCreated returns true only when it has just created the database. The seed script
        // therefore runs once, on a fresh database. An existing database is left as it is.
        if (db.Database.EnsureCreated())
        {
            // The whole file is sent as a single raw SQL command.
            db.Database.ExecuteSqlRaw(File.ReadAllText(seedFile));
        }
    }
}
