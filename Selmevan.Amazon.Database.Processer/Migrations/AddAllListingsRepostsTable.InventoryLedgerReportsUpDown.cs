/*
 * Schema migration that creates the InventoryLedgerReports table when applied and drops it when
 * reverted, so Up and Down must stay mirror images.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    /// <inheritdoc />
    public partial class AddAllListingsRepostsTable : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Every column is non-nullable, as each one belongs to the primary key.
            migrationBuilder.CreateTable(
                name: "InventoryLedgerReports",
                columns: table => new
                {
                    ShopID = table.Column<int>(type: "int", nullable: false),
                    MSKU = table.Column<string>(type: "nvarchar(100)", maxLength: 200, nullable: false),
                    FNSKU = table.Column<string>(type: "nvarchar(200)", maxLength: 100, nullable: false),
                    ASIN = table.Column<string>(type: "nvarchar(200)", maxLength: 200, nullable: false)
                },
                constraints: table =>
                {
                    // The key spans all four columns, so rows for shop 1 with MSKU "A" and two
                    // different ASINs coexist, while repeating all four values is rejected.
                    table.PrimaryKey("PK_InventoryLedgerReports", x => new { x.ShopID, x.MSKU, x.FNSKU, x.ASIN });
                });
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Reverting removes the table together with every row stored in it.
            migrationBuilder.DropTable(
                name: "InventoryLedgerReports");
        }
    }
}
