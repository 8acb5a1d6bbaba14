namespace Selmevan.Amazon.Entity.AmazonApi
{
    /// <summary>
    /// Base for the report API request models; these three values travel with every request made
    /// through a subclass.
    /// </summary>
    public class CommonParam
    {
        /// <summary>
        /// 亚马逊端口
        /// </summary>
        public string EndpointUrl { get; set; }
        /// <summary>
        /// 令牌
        /// </summary>
        public string AccessToken { get; set; }
        /// <summary>
        /// 区域
        /// </summary>
        public string Region { get; set; }
    }
}
