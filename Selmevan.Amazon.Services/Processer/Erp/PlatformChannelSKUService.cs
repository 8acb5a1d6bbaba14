using System.Collections.Generic;
using System.Linq;
using Selmevan.Amazon.Entity.ERP;

namespace Selmevan.Amazon.Services.Processer.Erp
{
    /// <summary>
    /// 渠道SKU映射服务 (ERP database)
    /// </summary>
    public class PlatformChannelSKUService : BaseWebService
    {
        /// <summary>
        /// The platform's mappings whose MSKU is one of the given seller SKUs.
        /// </summary>
        public List<PlatformChannelSKU> GetPlatformChannelSkus(string platform, List<string> mskuList)
        {
            return ErpDbContext.PlatformChannelSkus.Where(w => w.Platform == platform && mskuList.Contains(w.MSKU)).ToList();
        }

        /// <summary>
        /// Adds the mappings not yet stored (same MSKU, platform and account).
        /// </summary>
        public void AddPlatformChannelSKU(List<PlatformChannelSKU> list)
        {
            var mskuList = list.Select(x => x.MSKU).Distinct().ToList();
            var stored = ErpDbContext.PlatformChannelSkus.Where(w => mskuList.Contains(w.MSKU)).ToList();
            var newList = list.Where(x => !stored.Any(s => s.MSKU == x.MSKU && s.Platform == x.Platform && s.AccountNo == x.AccountNo))
                .GroupBy(x => new { x.MSKU, x.Platform, x.AccountNo }).Select(g => g.First()).ToList();
            ErpDbContext.PlatformChannelSkus.AddRange(newList);
            ErpDbContext.SaveChanges();
        }
    }
}
