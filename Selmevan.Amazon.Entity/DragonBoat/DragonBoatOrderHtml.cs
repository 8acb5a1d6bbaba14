namespace Selmevan.Amazon.Entity.DragonBoat
{
    /// <summary>
    /// 爬取龙舟-Html实体
    /// </summary>
    public class DragonBoatOrderHtml
    {
        /// <summary>
        /// 计划单号
        /// </summary>
        public string PlanNo { get; set; }

        /// <summary>
        /// Html内容
        /// </summary>
        public string Content { get; set; }
    }
}
