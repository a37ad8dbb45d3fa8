/*
 * EF Core context exposing one set per entity. Each property calls Set<T>() on access rather than
 * storing a field. The model comes from conventions over the entity classes, with one addition:
 * terminals always load their series.
 */
using Microsoft.EntityFrameworkCore;
using Shared.Data.Entities;

namespace Shared.Data.DbContexts;

public class AppDbContext(DbContextOptions<AppDbContext> options) : DbContext(options)
{
    /// <summary>
    /// Expression-bodied sets have no setter, which EF does not need.
    /// </summary>
    public DbSet<Document> Documents => Set<Document>();
    public DbSet<DocumentLine> DocumentLines => Set<DocumentLine>();
    public DbSet<DocumentLineAllocation> DocumentLineAllocations => Set<DocumentLineAllocation>();
    public DbSet<DocumentType> DocumentTypes => Set<DocumentType>();
    public DbSet<DocumentStatus> DocumentStatuses => Set<DocumentStatus>();
    public DbSet<HandlingUnit> HandlingUnits => Set<HandlingUnit>();
    public DbSet<HandlingUnitType> HandlingUnitTypes => Set<HandlingUnitType>();
    public DbSet<UOM> UOMs => Set<UOM>();
    public DbSet<Lot> Lots => Set<Lot>();
    public DbSet<Product> Products => Set<Product>();
    public DbSet<StockTrackingType> StockTrackingTypes => Set<StockTrackingType>();
    public DbSet<ProductType> ProductTypes => Set<ProductType>();
    public DbSet<Series> Series => Set<Series>();
    public DbSet<Terminal> Terminals => Set<Terminal>();
    public DbSet<Location> Locations => Set<Location>();
    public DbSet<Driver> Drivers => Set<Driver>();
    public DbSet<Vehicle> Vehicles => Set<Vehicle>();
    public DbSet<Supplier> Suppliers => Set<Supplier>();
    public DbSet<SupplierLayingHouse> SupplierLayingHouses => Set<SupplierLayingHouse>();
    public DbSet<SupplierProductType> SupplierProductTypes => Set<SupplierProductType>();
    public DbSet<Customer> Customers => Set<Customer>();

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        // AutoInclude joins Series into every Terminal query without an explicit Include.
        // IgnoreAutoIncludes turns this off for a single query.
        modelBuilder.Entity<Terminal>().Navigation(t => t.Series).AutoInclude();
    }
}
