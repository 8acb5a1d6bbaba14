/*
 * Adds, and can remove, a SQL Server table of per-store inventory report rows as an Entity
 * Framework Core migration. Up creates the table with an identity key, a cascading foreign key to
 * the Stores table and an index on that key column. Down drops the table again, which takes its
 * constraints and index with it. The DbContext attribute binds the migration to that context, and
 * the Migration attribute's identifier fixes its place in the order in which migrations are
 * applied. Up and Down must stay mirror images, or rolling back and reapplying leaves the schema
 * out of step with the model snapshot.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    [DbContext(typeof(AmazomDatabaseContext))]
    [Migration("20220316101339_FBAInventoryHealthReportTable")]
    public partial class FBAInventoryHealthReportTable : Migration
    {
        /// <summary>
        /// Runs when this migration is applied. It creates the table and all its constraints in one
        /// CreateTable call, then adds the index in a separate step, since the index needs the
        /// table to exist first.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The ID identity annotation "1, 1" starts numbering at 1 and adds 1 per inserted row.
            // Every int, bool and decimal column is non-nullable, so an insert must supply a value
            // for each of them. Only the string columns accept null. An nvarchar(100) column
            // rejects a longer value rather than storing part of it. A decimal(18,4) column keeps
            // four digits after the point and at most fourteen before it, so 12.34567 is stored as
            // 12.3457.
            migrationBuilder.CreateTable(
                name: "FBAInventoryHealthReports",
                columns: table => new
                {
                    ID = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    StoreID = table.Column<int>(type: "int", nullable: false),
                    LastUpdate = table.Column<DateTime>(type: "datetime", nullable: false),
                    sku = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    fnsku = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    asin = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    product_name = table.Column<string>(type: "nvarchar(500)", maxLength: 500, nullable: true),
                    condition = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    your_price = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    mfn_listing_exists = table.Column<bool>(type: "bit", nullable: false),
                    mfn_fulfillable_quantity = table.Column<int>(type: "int", nullable: false),
                    afn_listing_exists = table.Column<bool>(type: "bit", nullable: false),
                    afn_warehouse_quantity = table.Column<int>(type: "int", nullable: false),
                    afn_fulfillable_quantity = table.Column<int>(type: "int", nullable: false),
                    afn_unsellable_quantity = table.Column<int>(type: "int", nullable: false),
                    afn_reserved_quantity = table.Column<int>(type: "int", nullable: false),
                    afn_total_quantity = table.Column<int>(type: "int", nullable: false),
                    per_unit_volume = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    afn_inbound_working_quantity = table.Column<int>(type: "int", nullable: false),
                    afn_inbound_shipped_quantity = table.Column<int>(type: "int", nullable: false),
                    afn_inbound_receiving_quantity = table.Column<int>(type: "int", nullable: false),
                    afn_researching_quantity = table.Column<int>(type: "int", nullable: false),
                    afn_reserved_future_supply = table.Column<int>(type: "int", nullable: false),
                    afn_future_supply_buyable = table.Column<int>(type: "int", nullable: false),
                    store_name = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    valuation = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    estimated_excess_quantity = table.Column<int>(type: "int", nullable: false),
                    weeks_of_cover_t30 = table.Column<int>(type: "int", nullable: false),
                    weeks_of_cover_t90 = table.Column<int>(type: "int", nullable: false),
                    featuredoffer_price = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    sales_price = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    sales_shipping = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    sales_rank = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    product_group = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: true),
                    total_days_of_supply = table.Column<int>(type: "int", nullable: false),
                    total_days_of_supply_including_units_from_open_shipments = table.Column<int>(type: "int", nullable: false),
                    Dos_Unfulfillable = table.Column<int>(type: "int", nullable: false),
                    inv_age_0_to_30_days = table.Column<int>(type: "int", nullable: false),
                    inv_age_31_to_60_days = table.Column<int>(type: "int", nullable: false),
                    inv_age_61_to_90_days = table.Column<int>(type: "int", nullable: false),
                    inv_age_91_to_180_days = table.Column<int>(type: "int", nullable: false),
                    inv_age_181_to_270_days = table.Column<int>(type: "int", nullable: false),
                    inv_age_271_to_365_days = table.Column<int>(type: "int", nullable: false),
                    inv_age_181_to_330_days = table.Column<int>(type: "int", nullable: false),
                    inv_age_331_to_365_days = table.Column<int>(type: "int", nullable: false),
                    inv_age_365_plus_days = table.Column<int>(type: "int", nullable: false),
                    qty_to_be_charged_ltsf_12_mo = table.Column<int>(type: "int", nullable: false),
                    projected_ltsf_12_mo = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    units_shipped_last_7_days = table.Column<int>(type: "int", nullable: false),
                    units_shipped_last_30_days = table.Column<int>(type: "int", nullable: false),
                    units_shipped_last_60_days = table.Column<int>(type: "int", nullable: false),
                    units_shipped_last_90_days = table.Column<int>(type: "int", nullable: false),
                    units_shipped_last_180_days = table.Column<int>(type: "int", nullable: false),
                    units_shipped_last_365_days = table.Column<int>(type: "int", nullable: false),
                    alert = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    recommended_action = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    storage_type = table.Column<string>(type: "nvarchar(100)", maxLength: 100, nullable: true),
                    recommended_sales_price = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    recommended_sale_duration_days = table.Column<int>(type: "int", nullable: false),
                    recommended_removal_quantity = table.Column<int>(type: "int", nullable: false),
                    estimated_cost_savings_of_recommended_actions = table.Column<decimal>(type: "decimal(18,4)", nullable: false),
                    product_group_after_hash = table.Column<string>(type: "nvarchar(120)", maxLength: 120, nullable: true)
                },
                constraints: table =>
                {
                    // The constraint name is explicit so that any later migration can drop or
                    // alter this key by name.
                    table.PrimaryKey("PK_FBAInventoryHealthReports", x => x.ID);
                    // Each row must point at an existing Stores.ID, so an insert with an unknown
                    // StoreID fails. Cascade means deleting a store also deletes every report row
                    // that belongs to it. Because StoreID is non-nullable, a row can never be left
                    // without a store.
                    table.ForeignKey(
                        name: "FK_FBAInventoryHealthReports_Stores_StoreID",
                        column: x => x.StoreID,
                        principalTable: "Stores",
                        principalColumn: "ID",
                        onDelete: ReferentialAction.Cascade);
                });

            // SQL Server does not index foreign key columns on its own. This index serves queries
            // that filter or join on StoreID, and it also serves the child-row search the cascade
            // runs when a store is deleted. Without it, both would scan the whole table.
            migrationBuilder.CreateIndex(
                name: "IX_FBAInventoryHealthReports_StoreID",
                table: "FBAInventoryHealthReports",
                column: "StoreID");
        }

        /// <summary>
        /// Runs when the database is rolled back to a migration earlier than this one. It undoes
        /// everything Up created.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also removes its primary key, its foreign key and its StoreID
            // index, so none of them needs a separate call. All stored report rows are lost.
            // Nothing in this migration references the table, so a single drop is enough.
            migrationBuilder.DropTable(
                name: "FBAInventoryHealthReports");
        }
    }
}
