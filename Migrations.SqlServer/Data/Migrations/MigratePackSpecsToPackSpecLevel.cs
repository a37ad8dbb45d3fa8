/*
 * Adds a non-null int ItemPackSpecId column, defaulting to 0, to six pack-spec tables and copies
 * every ItemPackSpecs row into ColliPackSpecs. It then resets ColliPackSpecNumber in the variant,
 * product, order, inbound, fulfillment and colli tables to the smallest ItemPackSpecNumber
 * reachable from that row's colli. Finally it copies unit weight, width, height and length from
 * the matching ColliPackSpecs row into the variant, product, order, inbound and fulfillment
 * tables. The steps must run in this order, because the dimension updates join ColliPackSpecs on
 * the rewritten numbers and on the copied rows. Down drops the six columns and deletes
 * ColliPackSpecs rows whose IsInbuilt is 0.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Shared.Data.DbContexts;

#nullable disable

namespace Migrations.SqlServer.Data.Migrations
{
    /// <inheritdoc />
    [DbContext(typeof(AppDbContext))]
    [Migration("20250603141721_MigratePackSpecsToPackSpecLevel")]
    public partial class MigratePackSpecsToPackSpecLevel : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Because the column is non-null with default 0, every existing row gets 0, and no
            // later statement in Up writes ItemPackSpecId, so those rows still hold 0 when Up
            // finishes.
            migrationBuilder.AddColumn<int>(
                name: "ItemPackSpecId",
                table: "VariantPackSpecs",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "ItemPackSpecId",
                table: "ProductPackSpecs",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "ItemPackSpecId",
                table: "OrderPackSpecs",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "ItemPackSpecId",
                table: "InboundPackSpecs",
                type: "int",
                nullable: false,
                defaultValue: 0);

            migrationBuilder.AddColumn<int>(
                name: "ItemPackSpecId",
                table: "FulfillmentPackSpecs",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // The copy below does not list ItemPackSpecId in its INSERT column list, so each
            // copied ColliPackSpecs row takes the default 0 from this column.
            migrationBuilder.AddColumn<int>(
                name: "ItemPackSpecId",
                table: "ColliPackSpecs",
                type: "int",
                nullable: false,
                defaultValue: 0);

            // Migrate ItemPackSpecs data to new ColliPackSpecs table
            migrationBuilder.Sql(@"
                INSERT INTO ColliPackSpecs (CreatedAt, UpdatedAt, ColliPackSpecNumber, ColliPackSpecName, UnitWeight, UnitWidth, UnitHeight, UnitLength, ColliId, IsDeleted)
                SELECT CreatedAt, UpdatedAt, ItemPackSpecNumber, ItemPackSpecName, UnitWeight, UnitWidth, UnitHeight, UnitLength, ColliId, IsDeleted
                FROM ItemPackSpecs;
            ");

            // Update ColliPackSpecs with ColliPackSpecNumber instead of ItemPackSpecNumber in each table
            migrationBuilder.Sql(@"
                UPDATE VariantPackSpecs
                SET ColliPackSpecNumber = COALESCE((
                    SELECT MIN(ips.ItemPackSpecNumber)
                    FROM ItemPackSpecs ips
                    INNER JOIN ColliVariants cv ON cv.ColliId = ips.ColliId
                    WHERE cv.ColliVariantId = VariantPackSpecs.VariantId
                ), ColliPackSpecNumber);
            ");

            // Follows ProductPackSpecs.ProductId to Products, then ColliVariantId to
            // ColliVariants, and ColliId to ItemPackSpecs. If that colli has item pack specs
            // numbered 3 and 7, the row gets 3. If nothing is found, MIN yields NULL and COALESCE
            // keeps the current number.
            migrationBuilder.Sql(@"
                UPDATE ProductPackSpecs
                SET ColliPackSpecNumber = COALESCE((
                    SELECT MIN(ips.ItemPackSpecNumber)
                    FROM ItemPackSpecs ips
                    INNER JOIN Collis c ON c.ColliId = ips.ColliId
                    INNER JOIN ColliVariants cv ON cv.ColliId = c.ColliId
                    INNER JOIN Products p ON p.ColliVariantId = cv.ColliVariantId
                    WHERE p.ProductId = ProductPackSpecs.ProductId
                ), ColliPackSpecNumber);
            ");

            // An order can reach many units through its order lines, and those units may belong to
            // different collis, so MIN picks one number across all of them. Rows whose OrderId is
            // NULL are excluded and keep their number, as do orders with no path to any item pack
            // spec.
            migrationBuilder.Sql(@"
                UPDATE OrderPackSpecs
                SET ColliPackSpecNumber = COALESCE((
                    SELECT MIN(ips.ItemPackSpecNumber)
                    FROM ItemPackSpecs ips
                    INNER JOIN Collis c ON c.ColliId = ips.ColliId
                    INNER JOIN ColliVariants cv ON cv.ColliId = c.ColliId
                    INNER JOIN Products p ON p.ColliVariantId = cv.ColliVariantId
                    INNER JOIN Units u ON u.ProductId = p.ProductId
                    INNER JOIN OrderLines ols ON ols.OrderLineId = u.OrderLineId
                    WHERE ols.OrderId = OrderPackSpecs.OrderId
                ), ColliPackSpecNumber) WHERE OrderPackSpecs.OrderId IS NOT NULL
            ");

            // Same rule as for orders, but units are reached through TemplateLines by InboundId.
            // Rows without an InboundId, or without any linked item pack spec, keep their current
            // number.
            migrationBuilder.Sql(@"
                UPDATE InboundPackSpecs
                SET ColliPackSpecNumber = COALESCE((
                    SELECT MIN(ips.ItemPackSpecNumber)
                    FROM ItemPackSpecs ips
                    INNER JOIN Collis c ON c.ColliId = ips.ColliId
                    INNER JOIN ColliVariants cv ON cv.ColliId = c.ColliId
                    INNER JOIN Products p ON p.ColliVariantId = cv.ColliVariantId
                    INNER JOIN Units u ON u.ProductId = p.ProductId
                    INNER JOIN TemplateLines tl ON tl.TemplateLineId = u.TemplateLineId
                    WHERE tl.InboundId = InboundPackSpecs.InboundId
                ), ColliPackSpecNumber) WHERE InboundPackSpecs.InboundId IS NOT NULL
            ");

            // A fulfillment links to a colli variant directly through Fulfillments.ColliVariantId,
            // so this path needs fewer joins than the product, order and inbound paths. Rows with
            // a NULL FulfillmentId are skipped.
            migrationBuilder.Sql(@"
                UPDATE FulfillmentPackSpecs
                SET ColliPackSpecNumber = COALESCE((
                    SELECT MIN(ips.ItemPackSpecNumber)
                    FROM ItemPackSpecs ips
                    INNER JOIN ColliVariants cv ON cv.ColliId = ips.ColliId
                    INNER JOIN Fulfillments f ON f.ColliVariantId = cv.ColliVariantId
                    WHERE f.FulfillmentId = FulfillmentPackSpecs.FulfillmentId
                ), ColliPackSpecNumber) WHERE FulfillmentPackSpecs.FulfillmentId IS NOT NULL
            ");

            // The subquery filters on both the row's ColliId and its own current number, so MIN
            // returns that same number when a matching ItemPackSpecs row exists. Otherwise it
            // returns NULL, and COALESCE keeps the existing value.
            migrationBuilder.Sql(@"
                UPDATE ColliPackSpecs
                SET ColliPackSpecNumber = COALESCE((
                    SELECT MIN(ips.ItemPackSpecNumber)
                    FROM ItemPackSpecs ips
                    WHERE ips.ColliId = ColliPackSpecs.ColliId AND ips.ItemPackSpecNumber = ColliPackSpecs.ColliPackSpecNumber
                ), ColliPackSpecNumber);
            ");

            // Update ColliPackSpecs unit dimensions to match ColliPackSpec unit dimensions to keep consistency
            migrationBuilder.Sql(@"
                UPDATE VariantPackSpecs
                SET UnitWeight = c.UnitWeight,
                    UnitWidth = c.UnitWidth,
                    UnitHeight = c.UnitHeight,
                    UnitLength = c.UnitLength
                FROM VariantPackSpecs vs
                INNER JOIN ColliVariants cv ON cv.ColliVariantId = vs.VariantId
                INNER JOIN ColliPackSpecs c ON c.ColliPackSpecNumber = vs.ColliPackSpecNumber AND c.ColliId = cv.ColliId;
            ");

            // Matching on both ColliPackSpecNumber and ColliId means a number used by several
            // collis only picks the spec of the product's own colli. Because the joins are inner,
            // product rows with no matching spec keep their old dimensions.
            migrationBuilder.Sql(@"
                UPDATE ProductPackSpecs
                SET UnitWeight = c.UnitWeight,
                    UnitWidth = c.UnitWidth,
                    UnitHeight = c.UnitHeight,
                    UnitLength = c.UnitLength
                FROM ProductPackSpecs ps
                INNER JOIN Products p ON p.ProductId = ps.ProductId
                INNER JOIN ColliVariants cv ON cv.ColliVariantId = p.ColliVariantId
                INNER JOIN ColliPackSpecs c ON c.ColliPackSpecNumber = ps.ColliPackSpecNumber AND c.ColliId = cv.ColliId;
            ");

            // An order joins to every unit on its lines, so several ColliPackSpecs rows can match
            // one order row. When an SQL Server UPDATE with FROM finds more than one source row
            // for a target, it applies the values from only one of them, and which one is not
            // defined.
            migrationBuilder.Sql(@"
                UPDATE OrderPackSpecs
                SET UnitWeight = c.UnitWeight,
                    UnitWidth = c.UnitWidth,
                    UnitHeight = c.UnitHeight,
                    UnitLength = c.UnitLength
                FROM OrderPackSpecs os
                INNER JOIN OrderLines ol ON ol.OrderId = os.OrderId
                INNER JOIN Units u ON u.OrderLineId = ol.OrderLineId
                INNER JOIN Products p ON p.ProductId = u.ProductId
                INNER JOIN ColliVariants cv ON cv.ColliVariantId = p.ColliVariantId
                INNER JOIN ColliPackSpecs c ON c.ColliPackSpecNumber = os.ColliPackSpecNumber AND c.ColliId = cv.ColliId;
            ");

            // Same shape as the order update, with units reached through TemplateLines on
            // InboundId. An inbound with units from several matching collis is subject to the same
            // single-source rule.
            migrationBuilder.Sql(@"
                UPDATE InboundPackSpecs
                SET UnitWeight = c.UnitWeight,
                    UnitWidth = c.UnitWidth,
                    UnitHeight = c.UnitHeight,
                    UnitLength = c.UnitLength
                FROM InboundPackSpecs ins
                INNER JOIN TemplateLines tl ON tl.InboundId = ins.InboundId
                INNER JOIN Units u ON u.TemplateLineId = tl.TemplateLineId
                INNER JOIN Products p ON p.ProductId = u.ProductId
                INNER JOIN ColliVariants cv ON cv.ColliVariantId = p.ColliVariantId
                INNER JOIN ColliPackSpecs c ON c.ColliPackSpecNumber = ins.ColliPackSpecNumber AND c.ColliId = cv.ColliId;
            ");

            // Dimensions come from the spec of the fulfillment's own colli variant. Fulfillment
            // rows without a matching ColliPackSpecs row keep their previous unit values.
            migrationBuilder.Sql(@"
                UPDATE FulfillmentPackSpecs
                SET UnitWeight = c.UnitWeight,
                    UnitWidth = c.UnitWidth,
                    UnitHeight = c.UnitHeight,
                    UnitLength = c.UnitLength
                FROM FulfillmentPackSpecs fs
                INNER JOIN Fulfillments f ON f.FulfillmentId = fs.FulfillmentId
                INNER JOIN ColliVariants cv ON cv.ColliVariantId = f.ColliVariantId
                INNER JOIN ColliPackSpecs c ON c.ColliPackSpecNumber = fs.ColliPackSpecNumber AND c.ColliId = cv.ColliId;
            ");
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping these columns discards any ItemPackSpecId values written after Up ran.
            migrationBuilder.DropColumn(
                name: "ItemPackSpecId",
                table: "VariantPackSpecs");

            migrationBuilder.DropColumn(
                name: "ItemPackSpecId",
                table: "ProductPackSpecs");

            migrationBuilder.DropColumn(
                name: "ItemPackSpecId",
                table: "OrderPackSpecs");

            migrationBuilder.DropColumn(
                name: "ItemPackSpecId",
                table: "InboundPackSpecs");

            migrationBuilder.DropColumn(
                name: "ItemPackSpecId",
                table: "FulfillmentPackSpecs");

            migrationBuilder.DropColumn(
                name: "ItemPackSpecId",
                table: "ColliPackSpecs");

            // Only ColliPackSpecs rows flagged IsInbuilt survive. The numbers and unit dimensions
            // that Up rewrote in the variant, product, order, inbound and fulfillment tables are
            // not reverted here, so they keep their migrated values.
            migrationBuilder.Sql(@"
                DELETE FROM ColliPackSpecs
                WHERE IsInbuilt = 0;
            ");
        }
    }
}
