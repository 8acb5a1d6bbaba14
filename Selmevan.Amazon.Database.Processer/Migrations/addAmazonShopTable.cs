using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Infrastructure;

#nullable disable

namespace Selmevan.Amazon.Database.Processer.Migrations
{
    [DbContext(typeof(AmazomDatabaseContext))]
    [Migration("20220608100146_addAmazonShopTable")]
    public partial class addAmazonShopTable : Migration
    {
    }
}
