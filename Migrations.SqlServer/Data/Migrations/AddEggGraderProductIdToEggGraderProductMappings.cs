/*
 * Adds a nullable integer column EggGraderProductId to EggGraderProductMappings, indexes it and
 * links it by foreign key to EggGraderProducts.Id. Down removes the same objects in reverse order.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class AddEggGraderProductIdToEggGraderProductMappings
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Nullable, so existing mapping rows stay valid with no product set.
            migrationBuilder.AddColumn<int>(
                name: "EggGraderProductId",
                table: "EggGraderProductMappings",
                type: "int",
                nullable: true);

            migrationBuilder.CreateIndex(
                name: "IX_EggGraderProductMappings_EggGraderProductId",
                table: "EggGraderProductMappings",
                column: "EggGraderProductId");

            // Must come after the column is created, since the constraint references it.
            migrationBuilder.AddForeignKey(
                name: "FK_EggGraderProductMappings_EggGraderProducts_EggGraderProductId",
                table: "EggGraderProductMappings",
                column: "EggGraderProductId",
                principalTable: "EggGraderProducts",
                principalColumn: "Id");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // The constraint is dropped first because the column it depends on cannot be removed
            // while the constraint still references it.
            migrationBuilder.DropForeignKey(
                name: "FK_EggGraderProductMappings_EggGraderProducts_EggGraderProductId",
                table: "EggGraderProductMappings");

            migrationBuilder.DropIndex(
                name: "IX_EggGraderProductMappings_EggGraderProductId",
                table: "EggGraderProductMappings");

            // Any stored product ids are lost when the column is dropped.
            migrationBuilder.DropColumn(
                name: "EggGraderProductId",
                table: "EggGraderProductMappings");
        }
    }
}
