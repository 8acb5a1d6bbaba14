/*
 * Defines an Entity Framework Core schema migration that adds one SQL Server table for
 * inventory-health report rows and removes it again on rollback. Up builds the table with an
 * auto-incrementing integer key, a long run of nullable nvarchar(max) text columns, and three
 * bookkeeping columns, and Down drops the whole table. The migration tooling decides which method
 * runs. The DbContext and Migration attributes tie this class to its context type and to its place
 * in the migration sequence, so Up has to have run before Down has anything to drop.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Selmevan.Amazon.Database.Processer;

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    [DbContext(typeof(AmazomDatabaseContext))]
    [Migration("20220809074623_addFBAManageInventoryHealthReportTable")]
    public partial class addFBAManageInventoryHealthReportTable : Migration
    {
        /// <summary>
        /// Every report field is stored as nullable text, including prices, quantities, currencies
        /// and the age buckets, so numeric sorting or summing needs an explicit conversion in
        /// queries or code, and a missing field simply becomes NULL. Only id, CreationTime and
        /// IsDeleted are NOT NULL. None of the columns declares a default value, so a raw SQL
        /// insert that omits CreationTime or IsDeleted is rejected by the database.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The table name here must match the one in Down. The "SqlServer:Identity" annotation
            // with "1, 1" makes id start at 1 and grow by 1 per row, so the database assigns the
            // keys and callers should not supply them; a first insert gets id 1 and the next gets
            // id 2.
            migrationBuilder.CreateTable(
                name: "FBAManageInventoryHealthReport",
                columns: table => new
                {
                    id = table.Column<int>(type: "int", nullable: false)
                        .Annotation("SqlServer:Identity", "1, 1"),
                    SKU = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    FNSKU = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ASIN = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProductName = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Condition = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SupplierPartNumber = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AveragePurchasePrice = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AveragePurchasePriceCurrency = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TotalInventoryPurchaseValue = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    TotalInventoryPurchaseValueCurrency = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Available = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    QtyToBeCharged12MoLongTermStorageFee = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EstProjected12MoLTSF = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    EstProjected12MoLTSFCurrency = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PriceTo6PlanAutomatically = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ExpiredQty = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProceedsOfExpiredItems = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ProceedsOfExpiredItemsCurrency = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    SelfProcessingQty = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValueOfSelfProcessedItems = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValueOfSelfProcessedItemsCurrency = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ConstraintOfSelfProcessing = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ReasonOfSelfProcessing = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    RecommendedAction = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ExpandCoverage = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ExpandCoverageCurrency = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    NumberOfAfnDefectiveSkus = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValueOfAfnDefective = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValueOfAfnDefectiveCurrency = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    Unfullable = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValueOfUnfullableInventory = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ValueOfUnfullableInventoryCurrency = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    InvAge01To30Days = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    InvAge31To60Days = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    InvAge61To90Days = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    InvAge91To180Days = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    InvAge181To270Days = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    InvAge271To365Days = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    InvAge365PlusDays = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    CreationTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    LastModificationTime = table.Column<DateTime>(type: "datetime2", nullable: true),
                    IsDeleted = table.Column<bool>(type: "bit", nullable: false)
                },
                constraints: table =>
                {
                    // The key covers id alone, so nothing here stops two rows from carrying the
                    // same SKU or ASIN. No unique index is declared on any text column, and SQL
                    // Server cannot use nvarchar(max) columns as index keys, so such a rule would
                    // first need a column type change.
                    table.PrimaryKey("PK_FBAManageInventoryHealthReport", x => x.id);
                });
        }

        /// <summary>
        /// Rolls back exactly what Up created and nothing more. Any earlier migration this one
        /// depends on stays in place.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table deletes every stored row along with it. Nothing is copied
            // elsewhere first, so report data is lost on rollback.
            migrationBuilder.DropTable(
                name: "FBAManageInventoryHealthReport");
        }
    }
}
