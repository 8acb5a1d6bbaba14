/*
 * Reads the ERP and Redis settings from appsettings.json once, on first use of the class, and also
 * holds a fixed shipped-status value.
 */
namespace AppsettingsHelper
{
    public class SystemConfig
    {
        /// <summary>
        /// 调用erpapi,用于同步或操作Erp的库存的相关操作
        /// </summary>
        public readonly static string ErpUrl = Appsettings.Instance.GetByKey("Servers:ErpApi");
        /// <summary>
        /// ErpApi appends this path to ErpUrl, so the slashes in the two values have to fit
        /// together.
        /// </summary>
        public readonly static string SetIrregularMapping = Appsettings.Instance.GetByKey("Servers:SetIrregularMapping");
        //订单发货状态值
        public readonly static string OrderShippedStatus = "Shipped";

        public readonly static string RedisServerIp = Appsettings.Instance.GetByKey("Redis:Ip");

        public readonly static string RedisServerPort = Appsettings.Instance.GetByKey("Redis:Port");

        public readonly static string RedisServerPassword = Appsettings.Instance.GetByKey("Redis:Password");

        /// <summary>
        /// Kept as raw text, since nothing here parses it to a bool.
        /// </summary>
        public readonly static string IsMultithreading=Appsettings.Instance.GetByKey("Servers:IsMultithreading");
    }
}
