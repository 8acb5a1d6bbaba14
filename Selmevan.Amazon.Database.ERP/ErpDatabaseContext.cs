/*
 * An Entity Framework Core context for the ERP SQL Server database. It exposes four entity sets
 * and builds its model from every IEntityTypeConfiguration in its own assembly, so the Maps
 * classes define the tables and columns. Each context instance reads its connection string from
 * app settings when it is configured. It logs through one shared static logger factory that writes
 * only SQL command and error-category messages to the debug output.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Selmevan.Amazon.Database.ERP.Maps;
using Selmevan.Amazon.Entity.ERP;
using System;

namespace Selmevan.Amazon.Database.ERP
{
    public class ErpDatabaseContext : DbContext
    {
        /// <summary>
        /// Kept in a static field so that every context instance passes the same factory instance
        /// to UseLoggerFactory.
        /// </summary>
        public static readonly LoggerFactory MyLoggerFactory =
         new LoggerFactory(new[] {
         new Microsoft.Extensions.Logging.Debug.DebugLoggerProvider()
         },
         new LoggerFilterOptions().AddFilter<Microsoft.Extensions.Logging.Debug.DebugLoggerProvider>((category, level) =>
         {
             // Only the category name is tested, never the level.
             // "Microsoft.EntityFrameworkCore.Database.Command" passes,
             // "Microsoft.EntityFrameworkCore.Infrastructure" does not, and any category
             // containing "Error" passes.
             return category.IndexOf("Microsoft.EntityFrameworkCore.Database.Command") > -1 || category.IndexOf("Error") > -1;
         }));
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
         => optionsBuilder.UseLoggerFactory(MyLoggerFactory).UseSqlServer(AppsettingsHelper.Appsettings.Instance.GetByKey("ConnectionStrings:SqlServerConnectionErpDatabase"));

        #region 销售授权
        public DbSet<ShopAccountUserMapping> ShopAccountUserMappings { get; set; }
        /// <summary>
        /// ERP用户，具备ERP系统的登录、操作等相关权限
        /// </summary>
        public DbSet<ErpUser> ErpUsers { get; set; }
        #endregion

        #region Stock
        /// <summary>
        /// FBA的发货计划
        /// </summary>
        public DbSet<FBAPlanStockOut> FBAPlanStockOuts { get; set; }
        #endregion

        
        /// <summary>
        /// 渠道： 平台SKU和本地SKU关系 映射
        /// </summary>
        public DbSet<PlatformChannelSKU> PlatformChannelSkus { get; set; }


        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            // The assembly scan also picks up AuthorizationLogMap, so AuthorizationLog enters the
            // model even though it has no DbSet property here.
            modelBuilder.ApplyConfigurationsFromAssembly(typeof(ErpDatabaseContext).Assembly);
        }
    }
}
