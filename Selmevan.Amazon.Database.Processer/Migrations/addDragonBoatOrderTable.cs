/*
 * Rolls back an Entity Framework Core migration by dropping the AccountMachines and
 * DragonBoatOrders tables.
 */
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    public partial class addDragonBoatOrderTable : Migration
    {
        /// <summary>
        /// Runs when this migration is reverted, and the rows in both tables are lost.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "AccountMachines");

            migrationBuilder.DropTable(
                name: "DragonBoatOrders");
        }
    }
}
