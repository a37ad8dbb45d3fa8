/*
 * Adds two nullable columns, LayDate and InfeedTypeCode, to the ProductionRunSupplies table, and
 * Down drops both again so the migration can be rolled back.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class AddLayDateAndInfeedTypeCodeToProductionRunSupply
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, rows already in the table get NULL, so no default
            // value is needed.
            migrationBuilder.AddColumn<DateTime>(
                name: "LayDate",
                table: "ProductionRunSupplies",
                type: "datetime2",
                nullable: true);

            migrationBuilder.AddColumn<string>(
                name: "InfeedTypeCode",
                table: "ProductionRunSupplies",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns discards any values stored in them, so a rollback loses that
            // data.
            migrationBuilder.DropColumn(
                name: "LayDate",
                table: "ProductionRunSupplies");

            migrationBuilder.DropColumn(
                name: "InfeedTypeCode",
                table: "ProductionRunSupplies");
        }
    }
}
