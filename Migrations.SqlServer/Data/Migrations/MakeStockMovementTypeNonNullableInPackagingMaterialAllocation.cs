/*
 * Switches the int column StockMovementType on PackagingMaterialAllocations between nullable and
 * required: Up makes it NOT NULL, and Down allows NULL again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class MakeStockMovementTypeNonNullableInPackagingMaterialAllocation
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A default of 0 is given so that rows holding NULL have a value the new NOT NULL rule
            // accepts.
            migrationBuilder.AlterColumn<int>(
                name: "StockMovementType",
                table: "PackagingMaterialAllocations",
                type: "int",
                nullable: false,
                defaultValue: 0,
                oldClrType: typeof(int),
                oldType: "int",
                oldNullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Only the constraint is relaxed, so rows that Up filled with 0 keep 0 rather than
            // going back to NULL.
            migrationBuilder.AlterColumn<int>(
                name: "StockMovementType",
                table: "PackagingMaterialAllocations",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");
        }
    }
}
