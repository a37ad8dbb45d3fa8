using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Migrations.Operations;

#nullable disable

#pragma warning disable CA1861 // Avoid constant arrays as arguments

namespace Migrations.SqlServer.Data.Migrations
{
    /// <inheritdoc />
    public partial class AddLayDateAndInfeedTypeCodeToProductionRunSupply : Migration
    {
    }
}
