/*
 * Makes the ProductionRunId column of ProductionRunProducts required on upgrade and lets it hold
 * NULL again on downgrade; the type stays int in both directions.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class MakeproductionRunIdRequiredInProductionRunProduct
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The default of 0 gives existing rows with a NULL ProductionRunId a value, so the
            // switch to NOT NULL can apply.
            migrationBuilder.AlterColumn<int>(
                name: "ProductionRunId",
                table: "ProductionRunProducts",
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
            // Only the nullability is restored; rows that got 0 during Up keep 0 rather than
            // returning to NULL.
            migrationBuilder.AlterColumn<int>(
                name: "ProductionRunId",
                table: "ProductionRunProducts",
                type: "int",
                nullable: true,
                oldClrType: typeof(int),
                oldType: "int");
        }
    }
}
