using System;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 缓存的亚马逊访问令牌(Redis db 4)
    /// </summary>
    public class AmazonAccessTokenItem
    {
        public string AccessToken { get; set; }
        public DateTime AccessTokenExpiresData { get; set; }
    }

    /// <summary>
    /// 店铺订单明细同步的运行状态(Redis db 5)
    /// </summary>
    public class AmazonOrderRunStatus
    {
        public bool IsRunning { get; set; }
    }

    /// <summary>
    /// 可注入服务的标记接口
    /// </summary>
    public interface IDependency
    {
    }
}
