using Microsoft.EntityFrameworkCore.Infrastructure;
using Shared.Data.DbContexts;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;

#nullable disable

#pragma warning disable CA1861 // Avoid constant arrays as arguments

namespace Migrations.SqlServer.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250707140000_AddLayDateAndInfeedTypeCodeToProductionRunSupply")]
    public partial class AddLayDateAndInfeedTypeCodeToProductionRunSupply : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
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
            migrationBuilder.DropColumn(
                name: "LayDate",
                table: "ProductionRunSupplies");

            migrationBuilder.DropColumn(
                name: "InfeedTypeCode",
                table: "ProductionRunSupplies");
        }
    }
}
