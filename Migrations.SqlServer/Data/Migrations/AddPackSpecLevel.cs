/*
 * Adds two nullable columns to the Billing.Pack table in SQL Server, an integer Level and an
 * unbounded text TargetedFeature, and drops both again when the migration is rolled back.
 */
#nullable disable

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace Migrations.SqlServer.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250603141220_AddPackSpecLevel")]
    public partial class AddPackSpecLevel : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is nullable, existing Pack rows receive null and no default value
            // has to be supplied.
            migrationBuilder.AddColumn<int>(
                name: "Level",
                schema: "Billing",
                table: "Pack",
                type: "int",
                nullable: true);

            // nvarchar(max) sets no length limit on the stored text.
            migrationBuilder.AddColumn<string>(
                name: "TargetedFeature",
                schema: "Billing",
                table: "Pack",
                type: "nvarchar(max)",
                nullable: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the columns also discards any values written to them after Up ran.
            migrationBuilder.DropColumn(
                name: "Level",
                schema: "Billing",
                table: "Pack");

            migrationBuilder.DropColumn(
                name: "TargetedFeature",
                schema: "Billing",
                table: "Pack");
        }
    }
}
