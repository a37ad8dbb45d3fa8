using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class UpdatePackagingMaterialAllocationStockMovementType
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Turns every NULL StockMovementType into 0, so the column can be made NOT NULL
            // without any row breaking the constraint.
            migrationBuilder.Sql(@"
                UPDATE PackagingMaterialAllocations
                SET StockMovementType = 0
                WHERE StockMovementType IS NULL;
            ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The rows that were NULL can't be told apart afterwards: nothing to undo.
        }
    }
}
