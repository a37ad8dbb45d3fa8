/*
 * Checks the SQL Server migrations in two ways. The first test generates the full upgrade script
 * and the script that reverts from the last migration to an empty database. It then searches their
 * text for migration ids and marker statements. The second test replays the raw SQL of one
 * migration against a hand-built SQLite schema. It then reads back the pack spec numbers that the
 * SQL leaves in each table.
 */
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;
using Migrations.SqlServer.Data.Migrations;
using Shared.Data.DbContexts;
using Xunit;

namespace Tests;

public class MigrationsTests
{
    [Fact]
    public void ScriptRunsEveryMigrationInOrderUpAndBackDown()
    {
        // The SQL Server provider gives the scripts its dialect, such as N'' literals and
        // bracketed names, and the migrations are loaded from the Migrations.SqlServer assembly.
        using var db = new AppDbContext(new DbContextOptionsBuilder<AppDbContext>()
            .UseSqlServer("Server=localhost", sql => sql.MigrationsAssembly("Migrations.SqlServer")).Options);
        var ids = db.Database.GetMigrations().ToList();
        var migrator = db.GetService<IMigrator>();
        var up = migrator.GenerateScript();
        // Going from the newest migration back to Migration.InitialDatabase reverts every
        // migration in turn.
        var down = migrator.GenerateScript(fromMigration: ids.Last(), toMigration: Migration.InitialDatabase);

        // This count must be updated whenever a migration is added or removed.
        Assert.Equal(13, ids.Count);
        // Each id's first position in the up script, taken in migration order, must already be
        // sorted. With ids A, B and C found at 40, 900 and 2000 the sequence equals its ordered
        // copy, but a script that places B after C fails.
        Assert.Equal(ids.Select(id => up.IndexOf($"N'{id}'")).Order(), ids.Select(id => up.IndexOf($"N'{id}'")));
        // Every reverted migration except the first must have its history row deleted by id in the
        // down script.
        Assert.All(ids.Skip(1), id => Assert.Contains($"WHERE [MigrationId] = N'{id}'", down));
        Assert.All(new[]
        {
            "ADD [ReceivesEggs] bit NOT NULL", "CREATE TABLE [EggGraderProducts]", "FK_EggGraderProductMappings_EggGraderProducts_EggGraderProductId",
            "SET StockMovementType = 0", "ALTER COLUMN [StockMovementType] int NOT NULL", "CREATE TABLE [PackSpecWarehouses]",
            "ALTER TABLE [Billing].[Pack] ADD [Level] int NULL", "INSERT INTO ColliPackSpecs", "DROP COLUMN [LevelNumber]",
            "ADD [InfeedTypeCode] nvarchar(max) NULL", "ALTER COLUMN [ProductionRunId] int NOT NULL",
            "CREATE INDEX [IX_ProductionRunSupplies_ProductionRunId]", "INSERT INTO DocumentStatusChanges",
        }, statement => Assert.Contains(statement, up));
        // The reverse of some of the table and column additions must appear in the down script.
        Assert.All(new[] { "DROP TABLE [PackSpecWarehouses]", "DROP TABLE [EggGraderProducts]", "DROP COLUMN [ReceivesEggs]" },
            statement => Assert.Contains(statement, down));
    }

    // Colli 1 has item pack specs 1 and 2; colli 2 has none, only an inbuilt colli pack spec 7, which its rows already name.
    [Fact]
    public void PackSpecNumbersComeFromOneItemPackSpecAndStayWhereThereIsNone()
    {
        // An in-memory SQLite database exists only while this connection stays open, so every
        // command below uses the same connection.
        using var connection = new SqliteConnection("Data Source=:memory:");
        connection.Open();
        void Execute(string sql) { using var command = connection.CreateCommand(); command.CommandText = sql; command.ExecuteNonQuery(); }
        // Numbers joins a table's ColliPackSpecNumber values with commas in rowid order, so row
        // order is part of each expected string.
        string Numbers(string table) { using var command = connection.CreateCommand(); command.CommandText = $"SELECT group_concat(ColliPackSpecNumber) FROM (SELECT ColliPackSpecNumber FROM {table} ORDER BY rowid)"; return (string)command.ExecuteScalar()!; }
        Execute("""
            CREATE TABLE ItemPackSpecs (CreatedAt, UpdatedAt, ItemPackSpecNumber, ItemPackSpecName, UnitWeight, UnitWidth, UnitHeight, UnitLength, ColliId, IsDeleted);
            CREATE TABLE ColliPackSpecs (CreatedAt, UpdatedAt, ColliPackSpecNumber, ColliPackSpecName, UnitWeight, UnitWidth, UnitHeight, UnitLength, ColliId, IsDeleted, IsInbuilt DEFAULT 0);
            CREATE TABLE Collis (ColliId); CREATE TABLE ColliVariants (ColliVariantId, ColliId); CREATE TABLE Products (ProductId, ColliVariantId);
            CREATE TABLE OrderLines (OrderLineId, OrderId); CREATE TABLE TemplateLines (TemplateLineId, InboundId); CREATE TABLE Units (ProductId, OrderLineId, TemplateLineId);
            CREATE TABLE Fulfillments (FulfillmentId, ColliVariantId);
            CREATE TABLE VariantPackSpecs (VariantId, ColliPackSpecNumber); CREATE TABLE ProductPackSpecs (ProductId, ColliPackSpecNumber);
            CREATE TABLE OrderPackSpecs (OrderId, ColliPackSpecNumber); CREATE TABLE InboundPackSpecs (InboundId, ColliPackSpecNumber);
            CREATE TABLE FulfillmentPackSpecs (FulfillmentId, ColliPackSpecNumber);
            INSERT INTO ColliPackSpecs (ColliPackSpecNumber, ColliId, IsInbuilt) VALUES (7, 2, 1);
            INSERT INTO ItemPackSpecs (ItemPackSpecNumber, ColliId) VALUES (2, 1), (1, 1);
            INSERT INTO Collis VALUES (1), (2); INSERT INTO ColliVariants VALUES (10, 1), (20, 2); INSERT INTO Products VALUES (100, 10), (200, 20);
            INSERT INTO OrderLines VALUES (1000, 1), (1001, 1), (2000, 2); INSERT INTO TemplateLines VALUES (5000, 1), (5001, 1), (6000, 2);
            INSERT INTO Units VALUES (100, 1000, 5000), (100, 1001, 5001), (200, 2000, 6000); INSERT INTO Fulfillments VALUES (1, 10), (2, 20);
            INSERT INTO VariantPackSpecs VALUES (10, 0), (20, 7); INSERT INTO ProductPackSpecs VALUES (100, 0), (200, 7);
            INSERT INTO OrderPackSpecs VALUES (1, 0), (2, 7); INSERT INTO InboundPackSpecs VALUES (1, 0), (2, 7); INSERT INTO FulfillmentPackSpecs VALUES (1, 0), (2, 7);
            """);

        // Only the migration's raw SQL operations run, and any containing UnitWeight = are
        // skipped, so the assertions concern only the pack spec numbers.
        foreach (var operation in new MigratePackSpecsToPackSpecLevel().UpOperations.OfType<SqlOperation>().Where(o => !o.Sql.Contains("UnitWeight =")))
            Execute(operation.Sql);

        // The inbuilt spec 7 stays first, and item pack specs 2 and 1 follow in the order they
        // were inserted.
        Assert.Equal("7,2,1", Numbers("ColliPackSpecs"));
        // Every colli 1 row moves from 0 to 1 even though item pack spec 2 was inserted first, and
        // colli 2 rows keep 7. Each table still has exactly two rows, even where colli 1 is
        // reached through two order lines or two template lines.
        Assert.All(new[] { "VariantPackSpecs", "ProductPackSpecs", "OrderPackSpecs", "InboundPackSpecs", "FulfillmentPackSpecs" },
            table => Assert.Equal("1,7", Numbers(table)));
    }
}
