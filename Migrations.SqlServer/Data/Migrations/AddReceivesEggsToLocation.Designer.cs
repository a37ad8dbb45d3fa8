#nullable disable

using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

namespace Migrations.SqlServer.Data.Migrations
{
    [DbContext(typeof(AppDbContext))]
    [Migration("20250421140902_AddReceivesEggsToLocation")]
    public partial class AddReceivesEggsToLocation : Migration
    {
        public AddReceivesEggsToLocation()
        {
        }
    }
}
