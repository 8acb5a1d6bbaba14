/*
 * Rolls back this Entity Framework Core migration by removing the FBAFeePreviewReports table from
 * the database schema.
 */
using Microsoft.EntityFrameworkCore.Metadata;
using Microsoft.EntityFrameworkCore.Migrations;
using Selmevan.Amazon.Database.Processer;

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    public partial class FBAFeePreviewReportTable : Migration
    {
        /// <inheritdoc/>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the table also deletes every row stored in it.
            migrationBuilder.DropTable(
                name: "FBAFeePreviewReports");
        }
    }
}
