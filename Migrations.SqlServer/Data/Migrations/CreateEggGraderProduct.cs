/*
 * EF Core migration that creates the EggGraderProducts table on upgrade and drops it on rollback,
 * so Up and Down undo each other.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    public partial class CreateEggGraderProduct
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // SQL Server fills Id on insert, starting at 1 and adding 1 each row; Code and Name
            // must be non-null but have no length limit.
            migrationBuilder.CreateTable(
                name: "EggGraderProducts",
                columns: table => new
                {
                    Id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    Code = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    Name = table.Column<string>(type: "nvarchar(max)", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_EggGraderProducts", x => x.Id);
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table discards every stored row, so rolling back loses its data.
            migrationBuilder.DropTable(
                name: "EggGraderProducts");
        }
    }
}
