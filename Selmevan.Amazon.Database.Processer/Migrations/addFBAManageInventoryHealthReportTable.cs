/*
 * Defines an Entity Framework Core migration that adds one table of per-SKU inventory, size,
 * packaging, pricing and forecast figures to the database behind AmazomDatabaseContext. The
 * DbContext attribute ties the migration to that context, and the Migration attribute gives the
 * identifier the migrations history table records and uses for ordering. EF Core calls Up when the
 * database is moved forward past this migration. Up only creates the table and its primary key.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    [DbContext(typeof(AmazomDatabaseContext))]
    [Migration("20220809074623_addFBAManageInventoryHealthReportTable")]
    public partial class addFBAManageInventoryHealthReportTable : Migration
    {
        /// <summary>
        /// EF Core runs Up once per database, when migrating with Database.Migrate or the ef
        /// database update command, and then writes the migration identifier to the history table
        /// so it is not run again. Once this has been applied anywhere, a change to the table
        /// should go in a new migration rather than in an edit here, because databases that already
        /// hold the identifier will never see the edit.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Each column's nullability and SQL type follows the entity mapping. Sku, FnSku,
            // ProductName, ValidSku, Condition, Currency, LastestSendTime and SendRequestIdentify
            // are the only NOT NULL columns, so any insert must supply all eight. On SQL Server, a
            // string longer than an nvarchar(50) limit, such as a 51-character ProductName, makes
            // the insert fail instead of being cut short. Every decimal column is decimal(18,2),
            // which holds at most 16 digits before the point, and SQL Server rounds extra
            // decimals, so 12.345 is stored as 12.35. Price is a string of up to 300 characters,
            // not a number. The rest are nvarchar(max).
            migrationBuilder.CreateTable(
                name: "FBAManageInventoryHealthReports",
                columns: table => new
                {
                    Sku = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    FnSku = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    ProductName = table.Column<string>(type: "nvarchar(50)", maxLength: 50, nullable: false),
                    ValidSku = table.Column<int>(type: "int", nullable: false),
                    Condition = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    Currency = table.Column<string>(type: "nvarchar(max)", nullable: false),
                    Price = table.Column<string>(type: "nvarchar(300)", maxLength: 300, nullable: true),
                    Afn = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    AfnInbound = table.Column<int>(type: "int", nullable: true),
                    AfnAvailable = table.Column<int>(type: "int", nullable: true),
                    AfnTotal = table.Column<int>(type: "int", nullable: true),
                    AfnReserve = table.Column<int>(type: "int", nullable: true),
                    AfnSellable = table.Column<int>(type: "int", nullable: true),
                    FbaInboundQuantity = table.Column<int>(type: "int", nullable: true),
                    FbaAvailableQuantity = table.Column<int>(type: "int", nullable: true),
                    Dimensions = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MfnQuantity = table.Column<int>(type: "int", nullable: true),
                    Weight_ = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    FbaTotalQuantity = table.Column<int>(type: "int", nullable: true),
                    Length = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    FbaReservedQuantity = table.Column<int>(type: "int", nullable: true),
                    FbaSellableQuantity = table.Column<int>(type: "int", nullable: true),
                    PendingRemovalQuantity = table.Column<int>(type: "int", nullable: true),
                    FbaUnsellableQuantity = table.Column<int>(type: "int", nullable: true),
                    SelmevanDimensions = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ActualLength = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ActualWidth = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ActualHeight = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ActualWeight = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ActualDimensions = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MonthlyStrategy = table.Column<int>(type: "int", nullable: true),
                    CasingWeight = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CasingQuantity = table.Column<int>(type: "int", nullable: true),
                    CarryingTime = table.Column<int>(type: "int", nullable: true),
                    CasingLength = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CasingWidth = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CasingHeight = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    CasingDimensions = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PriceRange = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    PotentialSales = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ExpectedDemand = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ForecastEdit = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    ForecastTimes = table.Column<string>(type: "nvarchar(max)", nullable: true),
                    MyFbaSalesLastYear = table.Column<int>(type: "int", nullable: true),
                    MyTotalSales = table.Column<int>(type: "int", nullable: true),
                    PreviousDemand = table.Column<int>(type: "int", nullable: true),
                    FbaSalesLastYear = table.Column<int>(type: "int", nullable: true),
                    EstimateFbaSalesLastYear = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ShareOfSales = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ShareOfSalesPercent = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    ScaleFactor = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Forecast = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    FbaSales = table.Column<int>(type: "int", nullable: true),
                    Value = table.Column<int>(type: "int", nullable: true),
                    ManualScaleFactor = table.Column<int>(type: "int", nullable: true),
                    WeeklyForecastWeekNumber = table.Column<int>(type: "int", nullable: true),
                    MaxPlan = table.Column<int>(type: "int", nullable: true),
                    MaximumPlan = table.Column<decimal>(type: "decimal(18,2)", nullable: true),
                    Result = table.Column<int>(type: "int", nullable: true),
                    Theoretical = table.Column<int>(type: "int", nullable: true),
                    FbaOriginalDemand = table.Column<int>(type: "int", nullable: true),
                    FbaInboundQuantityCanceled = table.Column<int>(type: "int", nullable: true),
                    FbaReservedFcTransferQuantity = table.Column<int>(type: "int", nullable: true),
                    FbaReservedProcessingQuantity = table.Column<int>(type: "int", nullable: true),
                    FbaReservedCustomerorderQuantity = table.Column<int>(type: "int", nullable: true),
                    LastestSendTime = table.Column<DateTime>(type: "datetime2", nullable: false),
                    SendRequestIdentify = table.Column<string>(type: "nvarchar(max)", nullable: false)
                },
                constraints: table =>
                {
                    // The key is Sku alone, so the table holds one row per SKU, and inserting a
                    // second row with the same Sku fails with a key violation. Updates to a SKU's
                    // figures have to change the existing row. Sku can carry the key because it is
                    // nvarchar(50): SQL Server does not allow an nvarchar(max) column in an index
                    // key. The PrimaryKey call does not say whether the index is clustered or
                    // nonclustered, so SQL Server's default applies.
                    table.PrimaryKey("PK_FBAManageInventoryHealthReports", x => x.Sku);
                });
        }
    }
}
