using SqlSugar;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 金额类
    /// </summary>
    public class Moneys
    {
        /// <summary>
        /// Id
        /// </summary>
        [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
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
