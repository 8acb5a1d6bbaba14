/*
 * Adds the FBAFeePreviewReports table in an Entity Framework Core migration, with four required
 * columns that together form its primary key.
 */
using Microsoft.EntityFrameworkCore.Migrations;

// ReSharper disable once CheckNamespace
namespace Selmevan.Amazon.Database.Processer.Migrations
{
    public partial class FBAFeePreviewReportTable : Microsoft.EntityFrameworkCore.Migrations.Migration
    {
        /// <summary>
        /// Runs when the migration is applied and only creates the table.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // A row is unique only by its full ShopID, MSKU, FNSKU and Asin combination, and each
            // text column stays within 64 characters.
            migrationBuilder.CreateTable(name: "FBAFeePreviewReports", columns: table => new
            {
                ShopID = table.Column<int>(nullable: false),
                MSKU = table.Column<string>(maxLength: 64, nullable: false),
                FNSKU = table.Column<string>(maxLength: 64, nullable: false),
                Asin = table.Column<string>(maxLength: 64, nullable: false),
            }, constraints: table => { table.PrimaryKey("PK_FBAManageExcessInventorys", x => new { x.ShopID, x.MSKU, x.FNSKU, x.Asin }); });
        }
    }
}
