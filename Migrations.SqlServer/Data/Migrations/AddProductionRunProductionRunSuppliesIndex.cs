/*
 * Adds a non-unique index on ProductionRunSupplies.ProductionRunId when applied and removes it on
 * rollback.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations;

public partial class AddProductionRunProductionRunSuppliesIndex
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Without a unique flag, many supply rows may share one run id.
        migrationBuilder.CreateIndex(
            name: "IX_ProductionRunSupplies_ProductionRunId",
            table: "ProductionRunSupplies",
            column: "ProductionRunId");
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // The name must match the one in Up, or the rollback misses the index.
        migrationBuilder.DropIndex(
            name: "IX_ProductionRunSupplies_ProductionRunId",
            table: "ProductionRunSupplies");
    }
}
