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
    }
}
