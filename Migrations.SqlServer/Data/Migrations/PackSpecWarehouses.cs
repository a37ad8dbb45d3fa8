/*
 * Adds a join table that links pack specs to locations, one row per pair, and Down removes it
 * again.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class PackSpecWarehouses
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "PackSpecWarehouses",
                columns: table => new
                {
                    PackSpecId = table.Column<int>(type: "int", nullable: false),
                    LocationId = table.Column<int>(type: "int", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key rejects a second row for the same pack spec and location
                    // pair, and it is ordered with PackSpecId first.
                    table.PrimaryKey("PK_PackSpecWarehouses", x => new { x.PackSpecId, x.LocationId });
                    // With cascade, deleting a location also deletes every row that links it to a
                    // pack spec.
                    table.ForeignKey(
                        name: "FK_PackSpecWarehouses_Locations_LocationId",
                        column: x => x.LocationId,
                        principalTable: "Locations",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Deleting a pack spec likewise deletes all of its location links.
                    table.ForeignKey(
                        name: "FK_PackSpecWarehouses_PackSpecs_PackSpecId",
                        column: x => x.PackSpecId,
                        principalTable: "PackSpecs",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // The primary key leads with PackSpecId, so this index serves lookups and cascade
            // deletes by LocationId alone.
            migrationBuilder.CreateIndex(
                name: "IX_PackSpecWarehouses_LocationId",
                table: "PackSpecWarehouses",
                column: "LocationId");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also drops its keys and index, and every stored link is lost.
            migrationBuilder.DropTable(
                name: "PackSpecWarehouses");
        }
    }
}
