/*
 * Defines the Entity Framework Core context that maps the Amazon order, shipment, FBA report,
 * settlement, listing, shop and task-tracking entities onto one SQL Server database. Each DbSet
 * property exposes one entity type for queries and change tracking. Table names, keys and column
 * rules come from the map classes applied in OnModelCreating. OnConfiguring supplies the provider,
 * a connection string read from application settings and a shared debug logger, so a context can
 * be created with its parameterless constructor and used directly.
 */
namespace Selmevan.Amazon.Database.Processer {
    using AppsettingsHelper;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.Extensions.Logging;
    using Selmevan.Amazon.Database.Processer.Map;
    using Selmevan.Amazon.Entity;
    using Selmevan.Amazon.Entity.DragonBoat;
    using Selmevan.Amazon.Entity.Report;
    using Selmevan.Amazon.Entity.Report.FBA;

    /// <summary>
    /// An instance holds its own change tracker and database connection and, as with any DbContext,
    /// is not meant to be shared across threads. EF Core builds the model from the maps once per
    /// context type and caches it, so OnModelCreating does not rerun for later instances.
    /// </summary>
    public class AmazomDatabaseContext : DbContext {
        /// <summary>
        /// 配置日志
        /// </summary>
        public static readonly LoggerFactory MyLoggerFactory = new LoggerFactory(new[] {
            new Microsoft.Extensions.Logging.Debug.DebugLoggerProvider()
        });

        /// <summary>
        /// The logger factory is a static field, so every context instance passes the same object.
        /// EF Core keys its internal service provider cache on it, and a new factory per context
        /// would make EF Core build a fresh provider each time. The connection string is looked up
        /// through Appsettings under the colon-separated key each time an instance is configured.
        /// The class has no constructor taking options, so this override is the only place the
        /// provider is chosen.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder) => optionsBuilder
            .UseLoggerFactory(MyLoggerFactory)
            .UseSqlServer(Appsettings.Instance.GetByKey("ConnectionStrings:SqlServerConnectionAmazonDatabase"));

        /// <summary>
        /// 任务类型表
        /// </summary>
        public DbSet<TaskType> TaskType { get; set; }

        /// <summary>
        /// 任务信息表
        /// </summary>
        public DbSet<TaskInfo> TaskInfo { get; set; }

        /// <summary>
        /// 操作记录表
        /// </summary>
        public DbSet<OperationsLogs> OperationsLog { get; set; }

        /// <summary>
        /// Publish and process sync jobs are separate entity types, each configured by its own map
        /// in OnModelCreating: SyncJobPublishMap and SyncJobMap.
        /// </summary>
        public DbSet<SyncJobPublish> SyncJobsPublish { get; set; }

        public DbSet<SyncJob> SyncJobsProcess { get; set; }
        /// <summary>
        /// 后台计划API发货数据运费表（MQ）
        /// </summary>
        public DbSet<ShipmentData> ShipmentData { get; set; }
        /// <summary>
        /// 后台物流API发货地址MQ消息传入表
        /// </summary>
        public DbSet<ShipFromAddress> ShipFromAddress { get; set; }
        public DbSet<ShipmentDataDetail> ShipmentDataDetails { get; set; }


        /// <summary>
        /// 后台来自亚马逊订单、订单物品管理表（MQ）
        /// </summary>
        public DbSet<Order> Orders { get; set; }

        /// <summary>
        /// 配送地址表;
        /// </summary>
        public DbSet<OrderAddress> OrderAddress { get; set; }

        /// <summary>
        /// 税务注册详细信息表
        /// </summary>
        public DbSet<TaxRegistrationDetails> TaxRegistrationDetails { get; set; }

        /// <summary>
        /// 订单物品表
        /// </summary>
        public DbSet<OrderItem> OrderItem { get; set; }

        /// <summary>
        /// 亚马逊钱币;
        /// </summary>
        public DbSet<Money> Money { get; set; }

        /// <summary>
        /// FBA库存Reporting
        /// </summary>
        public DbSet<FBAManageInventory> FBAStockReport { get; set; }

        /// <summary>
        /// FBA库存健康报告-数量数据
        /// </summary>
        public DbSet<FBAManageInventoryHealthReport> FBAManageInventoryHealthReports { get; set; }

        /// <summary>
        /// FBA费用预览报告
        /// </summary>
        public DbSet<FBAFeePreviewReport> FBAFeePreviewReports { get; set; }

        /// <summary>
        /// Amazon Get FBA库存库龄过剩清单报告
        /// </summary>
        public DbSet<FBAManageExcessInventory> FBAManageExcessInventorys { get; set; }

        /// <summary>
        /// Amazon Get FBA库存健康状况报告
        /// </summary>
        public DbSet<FBAInventoryHealthReport> FBAInventoryHealthReports { get; set; }

        /// <summary>
        /// FBA报告请求记录表
        /// </summary>
        public DbSet<FBAReportRequestRecord> FBAReportRequestRecords { get; set; }

        /// <summary>
        /// FBA集成库存同步表
        /// </summary>
        public DbSet<FBAIntegrationStock> FBAIntegrationStocks { get; set; }

        /// <summary>
        /// 结算报告
        /// </summary>
        public DbSet<SettlementReport> SettlementReport { get; set; }

        /// <summary>
        /// 结算基本信息
        /// </summary>
        public DbSet<SettlementReportInfo> SettlementReportInfo { get; set; }

        /// <summary>
        /// ListingReport and AllListingsReposts further down are distinct entity types, configured
        /// by ListingReportMap and AllListingsRepostMap respectively.
        /// </summary>
        public DbSet<ListingReport> ListingReport { get; set; }

        /// <summary>
        /// 任务进度表
        /// </summary>
        public DbSet<TaskProcessLog> TaskProcessLog { get; set; }


        /// <summary>
        /// 异常SKU记录表
        /// </summary>
        public DbSet<AnomalySKURecord> AnomalySKURecords { get; set; }


        /// <summary>
        /// 亚马逊店铺
        /// </summary>
        public DbSet<AmazonShop> AmazonShops { get; set; }

        /// <summary>
        /// 亚马逊站点
        /// </summary>
        public DbSet<AmazonMarketplace> AmazonMarketplaces { get; set; }


        /// <summary>
        /// 卖家授权日志表
        /// </summary>
        public DbSet<ShopAuthLog> ShopAuthLogs { get; set; }

        /// <summary>
        /// 亚马逊服务端点
        /// </summary>
        public DbSet<AmazonEndpoint> AmazonEndpoints { get; set; }

        /// <summary>
        /// 授权站点
        /// </summary>
        public DbSet<ShopMarketplace> ShopMarketplaces { get; set; }

        /// <summary>
        /// 亚马逊账号管理、定制者账号管理表
        /// </summary>
        public DbSet<AccountMachine> AccountMachines { get; set; }

        /// <summary>
        /// 龙船订单管理表
        /// </summary>
        public DbSet<DragonBoatOrder> DragonBoatOrders { get; set; }

        /// <summary>
        /// 龙船订单HTML数据表
        /// </summary>
        public DbSet<DragonBoatOrderHtml> DragonBoatOrderHtmls { get; set; }

        /// <summary>
        /// 龙船FBA FNSKU表
        /// </summary>
        public DbSet<FBAIssuedList> FBAIssuedLists { get; set; }

        /// <summary>
        /// 所有listings报告
        /// </summary>
        public DbSet<AllListingsRepost> AllListingsReposts { get; set; }
        /// <summary>
        /// 亚马逊库存账本
        /// </summary>
        public DbSet<InventoryLedgerReport> InventoryLedgerReports { get; set; }



        /// <summary>
        /// Applies one IEntityTypeConfiguration object per map class, each setting table name, key,
        /// identity seed, column lengths and nullability, as MoneyMap, OperationsLogsMap and
        /// OrderAddressMap below show. An entity exposed as a DbSet without a map applied here
        /// falls back to EF Core conventions: the table is named after the DbSet property, and
        /// string columns have no length limit.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder) {
            // Registration order does not matter for separate entity types. If two maps configured
            // the same type, the later call would override any settings they share.
            modelBuilder.ApplyConfiguration(new ShipFromAddressMap());
            modelBuilder.ApplyConfiguration(new TaskTypeMap());
            modelBuilder.ApplyConfiguration(new TaskInfoMap());
            modelBuilder.ApplyConfiguration(new ShipmentDataDetailsMap());
            modelBuilder.ApplyConfiguration(new OperationsLogsMap());
            modelBuilder.ApplyConfiguration(new SyncJobMap());
            modelBuilder.ApplyConfiguration(new ShipmentDataMap());
            modelBuilder.ApplyConfiguration(new TaxRegistrationDetailsMap());
            modelBuilder.ApplyConfiguration(new OrderAddressMap());
            modelBuilder.ApplyConfiguration(new OrderMap());
            modelBuilder.ApplyConfiguration(new MoneyMap());
            modelBuilder.ApplyConfiguration(new OrderItemMap());
            modelBuilder.ApplyConfiguration(new FBAStockReportMap());
            modelBuilder.ApplyConfiguration(new FBAManageInventoryHealthReportMap());
            modelBuilder.ApplyConfiguration(new FBAFeePreviewReportMap());
            modelBuilder.ApplyConfiguration(new FBAManageExcessInventoryMap());
            modelBuilder.ApplyConfiguration(new FBAInventoryHealthReportMap());
            modelBuilder.ApplyConfiguration(new FBAReportRequestRecordMap());
            modelBuilder.ApplyConfiguration(new FBAIntegrationStockMap());
            modelBuilder.ApplyConfiguration(new SettlementReportMap());
            modelBuilder.ApplyConfiguration(new SettlementReportInfoMap());
            modelBuilder.ApplyConfiguration(new ListingReportMap());
            modelBuilder.ApplyConfiguration(new TaskProcessLogMap());
            modelBuilder.ApplyConfiguration(new AnomalySKURecordMap());
            modelBuilder.ApplyConfiguration(new AmazonShopMap());
            modelBuilder.ApplyConfiguration(new AmazonMarketplaceMap());
            modelBuilder.ApplyConfiguration(new ShopAuthLogMap());
            modelBuilder.ApplyConfiguration(new AmazonEndpointMap());
            modelBuilder.ApplyConfiguration(new ShopMarketplaceMap());
            modelBuilder.ApplyConfiguration(new SyncJobPublishMap());
            modelBuilder.ApplyConfiguration(new AccountMachineMap());
            modelBuilder.ApplyConfiguration(new DragonBoatOrderMap());
            modelBuilder.ApplyConfiguration(new DragonBoatOrderHtmlMap());
            modelBuilder.ApplyConfiguration(new FBAIssuedListMap());
            modelBuilder.ApplyConfiguration(new AllListingsRepostMap());
            modelBuilder.ApplyConfiguration(new InventoryLedgerMap());
        }
    }
}
