namespace Selmevan.Amazon.Entity.ViewData
{
    /// <summary>
    /// Carries a mail body together with the account it belongs to.
    /// </summary>
    public class SendOrderContentViewData
    {
        /// <summary>
        /// 公司账户Id
        /// </summary>
        public string SellerId { get; set; }

        /// <summary>
        /// 亚马逊系统邮件内容
        /// </summary>
        public string OrderContent { get; set; }
    }
}
