/*
 * Rolls the migration back by dropping the FBAManageInventoryHealthReports table.
 */
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    public partial class addFBAManageInventoryHealthReportTable : Migration
    {
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Nothing copies the rows first, so rolling back deletes all their data.
            migrationBuilder.DropTable(
                name: "FBAManageInventoryHealthReports");
        }
    }
}
