using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;
using Xunit;

namespace Tests;

public class MigrationsTests
{
    [Fact]
    public void ScriptRunsEveryMigrationInOrderUpAndBackDown()
    {
        using var db = new AppDbContext(new DbContextOptionsBuilder<AppDbContext>()
            .UseSqlServer("Server=localhost", sql => sql.MigrationsAssembly("Migrations.SqlServer")).Options);
        var ids = db.Database.GetMigrations().ToList();
        var migrator = db.GetService<IMigrator>();
        var up = migrator.GenerateScript();
        var down = migrator.GenerateScript(fromMigration: ids.Last(), toMigration: Migration.InitialDatabase);

        Assert.Equal(13, ids.Count);
        Assert.Equal(ids.Select(id => up.IndexOf($"N'{id}'")).Order(), ids.Select(id => up.IndexOf($"N'{id}'")));
        Assert.All(ids.Skip(1), id => Assert.Contains($"WHERE [MigrationId] = N'{id}'", down));
        Assert.All(new[]
        {
            "ADD [ReceivesEggs] bit NOT NULL", "CREATE TABLE [EggGraderProducts]", "FK_EggGraderProductMappings_EggGraderProducts_EggGraderProductId",
            "SET StockMovementType = 0", "ALTER COLUMN [StockMovementType] int NOT NULL", "CREATE TABLE [PackSpecWarehouses]",
            "ALTER TABLE [Billing].[Pack] ADD [Level] int NULL", "INSERT INTO ColliPackSpecs", "DROP COLUMN [LevelNumber]",
            "ADD [InfeedTypeCode] nvarchar(max) NULL", "ALTER COLUMN [ProductionRunId] int NOT NULL",
            "CREATE INDEX [IX_ProductionRunSupplies_ProductionRunId]", "INSERT INTO DocumentStatusChanges",
        }, statement => Assert.Contains(statement, up));
        Assert.All(new[] { "DROP TABLE [PackSpecWarehouses]", "DROP TABLE [EggGraderProducts]", "DROP COLUMN [ReceivesEggs]" },
            statement => Assert.Contains(statement, down));
    }
}
