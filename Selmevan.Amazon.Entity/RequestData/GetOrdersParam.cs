/*
 * Request parameter types for the order calls, where BaseParam holds the token, marketplace,
 * region, URL and seller fields that every subclass inherits.
 */
namespace Selmevan.Amazon.Entity.RequestData
{
    /// <summary>
    /// Adds a start and end bound, held as text, to the shared request fields.
    /// </summary>
    public class GetOrdersParam : BaseParam
    {
        public string StartTime { get; set; }

        public string EndTime { get; set; }
    }
    /// <summary>
    /// Base of the other request types, so a field added here reaches all of them.
    /// </summary>
    public class BaseParam : ViewDataBase
    {
        /// <summary>
        /// 亚马逊token
        /// </summary>
        public string AccessToken { get; set; }
        /// <summary>
        /// 站点
        /// </summary>
        public string MarketplaceIds { get; set; }
        /// <summary>
        /// 区域
        /// </summary>
        public string Region { get; set; }
        /// <summary>
        /// 地址
        /// </summary>
        public string Url { get; set; }

        public string ShopName { get; set; }

        public string SellerId { get; set; }
    }
}
