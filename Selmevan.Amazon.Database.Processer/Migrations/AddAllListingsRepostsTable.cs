/*
 * Updates the MySQL schema in one step. Up first adds two columns to the existing RepostsTable,
 * then creates two new tables, AllListingsReportsTable and AllListingsRepostsTable, whose names
 * differ by a single letter. MigrationBuilder records these operations, and EF Core runs them in
 * the order written when the migration is applied. The two new tables share a common run of
 * listing columns. The reports table carries eight more columns and places StoreId at a different
 * position. Each comment argument, including the Chinese ones, is stored as the MySQL column
 * comment.
 */
using System;
using Microsoft.EntityFrameworkCore.Metadata;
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
            // The column is nullable, so the ALTER works on a table that already has rows: every
            // existing row simply gets NULL and no default is needed. The varchar(2048) limit
            // bounds whatever the column holds, so a longer value will not fit. ColumnOrder 26
            // ranks this column after RepostType (25) in the model's ordering, even though it is
            // added first here.
            migrationBuilder
                .AddColumn<string>(
                    name: "BlockListSku",
                    table: "RepostsTable",
                    type: "varchar(2048)",
                    nullable: true,
                    comment: "重发策略之BlockListSku 产品名单")
                .Annotation("Relational:ColumnOrder", 26);

            // RepostType is a non-nullable int, and defaultValue 0 is what lets this column be
            // added to a table that already holds rows. Each existing row receives 0. For example,
            // a RepostsTable with 100 rows ends up with 100 rows whose RepostType is 0. The column
            // comment names cid, keyword and category hierarchy as the kinds of repost. Which
            // number stands for which kind is not fixed here.
            migrationBuilder
                .AddColumn<int>(
                    name: "RepostType",
                    table: "RepostsTable",
                    type: "int",
                    nullable: false,
                    defaultValue: 0,
                    comment: "重发类型 cid,关键词,类目层次")
                .Annotation("Relational:ColumnOrder", 25);

            // AllListingsReportsTable gets 33 columns. Id is mapped from ulong to bigint unsigned,
            // and IdentityColumn makes the MySQL provider generate it as AUTO_INCREMENT. The
            // datetime(6) columns keep microseconds. CreateTime and UpdateTime accept NULL, but
            // CreateDate does not. Columns are laid out by ascending ColumnOrder, and the unused
            // values 2 and 3 leave no empty slot: UpdateTime at 4 simply follows CreateTime at 1.
            // Every non-nullable string column, such as BlockListSkus or KeywordTypeKeyword, has
            // no default, so each insert must supply a value, though an empty string satisfies NOT
            // NULL.
            migrationBuilder
                .CreateTable(
                    name: "AllListingsReportsTable",
                    columns: table => new
                    {
                        Id = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "Id")
                            .Annotation("Relational:ColumnOrder", 0)
                            .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                        CreateTime = table.Column<DateTime>(type: "datetime(6)", precision: 6, nullable: true, comment: "创建时间")
                            .Annotation("Relational:ColumnOrder", 1),
                        UpdateTime = table.Column<DateTime>(type: "datetime(6)", precision: 6, nullable: true, comment: "更新时间")
                            .Annotation("Relational:ColumnOrder", 4),
                        IsDeleted = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "删除")
                            .Annotation("Relational:ColumnOrder", 5),
                        Sku = table.Column<string>(type: "varchar(127)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 6),
                        ParentSku = table.Column<string>(type: "varchar(127)", nullable: true, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 7),
                        StoreId = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 8),
                        ProductId = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 9),
                        IsChildRelationShip = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 10),
                        IsReposted = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 11),
                        CreateDate = table.Column<DateTime>(type: "datetime(6)", precision: 6, nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 12),
                        CreateDateZone = table.Column<string>(type: "varchar(127)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 13),
                        InventoryStrategySource = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 14),
                        BrandSalesRank = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 15),
                        BrandId = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 16),
                        SalesSource = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 17),
                        Strategy = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 18),
                        PreviousDate = table.Column<string>(type: "varchar(127)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 19),
                        PreviousMinusDate = table.Column<string>(type: "varchar(127)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 20),
                        CidStrategy = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 21),
                        RankIncrease = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 22),
                        IsEnabled = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 23),
                        KeywordType = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 24),
                        KeywordTypeUniqueId = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 25),
                        Type = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 26),
                        MarketState = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 27),
                        BlockListSkus = table.Column<string>(type: "varchar(2048)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 28),
                        BlockListProductIds = table.Column<string>(type: "varchar(2048)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 29),
                        SkuStatus = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 30),
                        ProductStatus = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 31),
                        IsMasterLatestCheck = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 32),
                        IsDataConfigurationComplete = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 33),
                        KeywordTypeKeyword = table.Column<string>(type: "varchar(1024)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 34)
                    },
                    constraints: table =>
                    {
                        // Id alone forms the primary key, and this call declares no other key or
                        // index. The table therefore enforces no uniqueness on Sku, StoreId or
                        // ProductId, and several rows for the same Sku in the same store are all
                        // accepted.
                        table.PrimaryKey("PK_AllListingsReportsTable", x => x.Id);
                    });

            // AllListingsRepostsTable gets 25 columns. It has the same shared columns as the
            // reports table, from Sku through Type, with identical types and nullability. StoreId
            // sits at order 4, ahead of UpdateTime, instead of after ParentSku. The column list
            // ends at Type (26), so MarketState, BlockListSkus, BlockListProductIds, SkuStatus,
            // ProductStatus, IsMasterLatestCheck, IsDataConfigurationComplete and
            // KeywordTypeKeyword exist only in the reports table. Any entity mapped to this table
            // must match these 25 columns, or reads and writes will refer to columns that do not
            // exist.
            migrationBuilder
                .CreateTable(
                    name: "AllListingsRepostsTable",
                    columns: table => new
                    {
                        Id = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "Id")
                            .Annotation("Relational:ColumnOrder", 0)
                            .Annotation("MySql:ValueGenerationStrategy", MySqlValueGenerationStrategy.IdentityColumn),
                        CreateTime = table.Column<DateTime>(type: "datetime(6)", precision: 6, nullable: true, comment: "创建时间")
                            .Annotation("Relational:ColumnOrder", 1),
                        StoreId = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "Store")
                            .Annotation("Relational:ColumnOrder", 4),
                        UpdateTime = table.Column<DateTime>(type: "datetime(6)", precision: 6, nullable: true, comment: "更新时间")
                            .Annotation("Relational:ColumnOrder", 5),
                        IsDeleted = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "删除")
                            .Annotation("Relational:ColumnOrder", 6),
                        Sku = table.Column<string>(type: "varchar(127)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 7),
                        ParentSku = table.Column<string>(type: "varchar(127)", nullable: true, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 8),
                        ProductId = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 9),
                        IsChildRelationShip = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 10),
                        IsReposted = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 11),
                        CreateDate = table.Column<DateTime>(type: "datetime(6)", precision: 6, nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 12),
                        CreateDateZone = table.Column<string>(type: "varchar(127)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 13),
                        InventoryStrategySource = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 14),
                        BrandSalesRank = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 15),
                        BrandId = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 16),
                        SalesSource = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 17),
                        Strategy = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 18),
                        PreviousDate = table.Column<string>(type: "varchar(127)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 19),
                        PreviousMinusDate = table.Column<string>(type: "varchar(127)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 20),
                        CidStrategy = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 21),
                        RankIncrease = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 22),
                        IsEnabled = table.Column<bool>(type: "tinyint(1)", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 23),
                        KeywordType = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 24),
                        KeywordTypeUniqueId = table.Column<ulong>(type: "bigint unsigned", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 25),
                        Type = table.Column<int>(type: "int", nullable: false, comment: "部分重发记录")
                            .Annotation("Relational:ColumnOrder", 26)
                    },
                    constraints: table =>
                    {
                        // As in the reports table, only Id is keyed. Rows that repeat a Sku,
                        // ProductId or StoreId are stored side by side, and any deduplication has
                        // to happen before insert.
                        table.PrimaryKey("PK_AllListingsRepostsTable", x => x.Id);
                    });
        }
    }
}
