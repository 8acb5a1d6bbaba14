namespace Selmevan.Amazon.Service.RespApi
{
    /// <summary>
    /// 读取店铺缓存的访问令牌
    /// </summary>
    public class AmazonAccessTokenService
    {
        /// <summary>
        /// The token cached in Redis db 4 under "amazon_{shopName}_{sellerId}", or an empty string
        /// when there is none.
        /// </summary>
        public string GetAccessToken(string shopName, string sellerId)
        {
            return new AmazonRestApiService().GetToken("amazon_" + shopName + "_" + sellerId);
        }
    }
}
