using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    public partial class FBAFeePreviewReportTable : Migration
    {
        public FBAFeePreviewReportTable()
        {
        }
    }
}
