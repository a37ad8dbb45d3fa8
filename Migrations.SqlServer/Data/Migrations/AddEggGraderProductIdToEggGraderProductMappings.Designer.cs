using Microsoft.EntityFrameworkCore.Infrastructure;
using Shared.Data.DbContexts;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250512093500_AddEggGraderProductIdToEggGraderProductMappings")]
    public partial class AddEggGraderProductIdToEggGraderProductMappings : Migration
    {
    }
}
