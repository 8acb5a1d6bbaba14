/*
 * Creates the FBAInventoryHealthReports table when the migration is applied, with four required
 * varchar columns that together form its primary key.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    [DbContext(typeof(AmazomDatabaseContext))]
    [Migration("20220316101339_FBAInventoryHealthReportTable")]
    public partial class FBAInventoryHealthReportTable : Migration
    {
        /// <summary>
        /// Entity Framework Core runs this when migrating forward; the table must not already
        /// exist, or the CREATE TABLE fails.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.CreateTable(
                name: "FBAInventoryHealthReports",
                columns: table => new
                {
                    ShopID = table.Column<string>(type: "varchar(32)", nullable: false),
                    Sku = table.Column<string>(type: "varchar(128)", nullable: false),
                    Fnsku = table.Column<string>(type: "varchar(64)", nullable: false),
                    Asin = table.Column<string>(type: "varchar(32)", nullable: false)
                },
                constraints: table =>
                {
                    // Only the full four-column combination must be unique, so two rows sharing
                    // ShopID, Sku and Fnsku but differing in Asin are both allowed.
                    table.PrimaryKey("PK_FBAInventoryHealthReports", x => new { x.ShopID, x.Sku, x.Fnsku, x.Asin });
                });
        }
    }
}
