using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 金额类
    /// </summary>
    public class Money
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// 货币
        /// </summary>
        public string CurrencyCode { get; set; }
        /// <summary>
        /// 金额
        /// </summary>
        public string Amount { get; set; }

    }
}
