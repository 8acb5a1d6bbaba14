using System;

namespace Selmevan.Amazon.Entity.DragonBoat
{
    /// <summary>
    /// 龙舟马思客 实体
    /// </summary>
    public class DragonBoatOrder
    {
        /// <summary>
        /// 计划单号
        /// </summary>
        public string PlanNo { get; set; }

        /// <summary>
        /// 账号机器唯一标识 
        /// </summary>
        public int AccountMachineId { get; set; }

        /// <summary>
        /// AWB+/ 停AWB+BL+冰代运单号
        /// </summary>
        public string BLNO { get; set; }

        /// <summary>
        /// 货柜号
        /// </summary>
        public string ContainerNo { get; set; }

        /// <summary>
        /// 装箱方式
        /// </summary>
        public string StuffingType { get; set; }

        /// <summary>
        /// 出发港口
        /// </summary>
        public string PortOfDeparture { get; set; }

        /// <summary>
        /// 目标仓库码
        /// </summary>
        public string GoalWarehouseCode { get; set; }

        /// <summary>
        /// 采购入库单号
        /// </summary>
        public string StockInOrderNo { get; set; }

        /// <summary>
        /// 未走原因
        /// </summary>
        public string NoWalkReason { get; set; }

        /// <summary>
        /// FBA编号
        /// </summary>
        public string FBAPlanNo { get; set; }

        /// <summary>
        /// 采购单号
        /// </summary>
        public string PoNumber { get; set; }

        /// <summary>
        /// 柜型
        /// </summary>
        public string CategoryName { get; set; }

        /// <summary>
        /// 箱数
        /// </summary>
        public int? Number { get; set; }

        /// <summary>
        /// 预报毛重
        /// </summary>
        public decimal? BookingGrossWeight { get; set; }

        /// <summary>
        /// 预报体积
        /// </summary>
        public decimal? BookingVolume { get; set; }

        /// <summary>
        /// 入仓毛重
        /// </summary>
        public decimal? WarehousingGrossWeight { get; set; }

        /// <summary>
        /// 入仓体积
        /// </summary>
        public decimal? WarehousingVolume { get; set; }

        /// <summary>
        /// 预估金额
        /// </summary>
        public decimal? EstimatedAmount { get; set; }

        /// <summary>
        /// 冻结金额
        /// </summary>
        public decimal? BlockingAmount { get; set; }

        /// <summary>
        /// 实际金额
        /// </summary>
        public decimal? RealityAmount { get; set; }

        /// <summary>
        /// 港杂
        /// </summary>
        public decimal? PortCharges { get; set; }

        /// <summary>
        /// 关税
        /// </summary>
        public decimal? Tariff { get; set; }

        /// <summary>
        /// 开船到达目的港天数
        /// </summary>
        public int? SailToArrivalPortDay { get; set; }

        /// <summary>
        /// 目的港到货天数
        /// </summary>
        public int? ArrivalPortToDeliveryDay { get; set; }

        /// <summary>
        /// 开船到货天数
        /// </summary>
        public int? SailToDeliveryDay { get; set; }

        /// <summary>
        /// 处理时间
        /// </summary>
        public DateTime CreateTime { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 下单时间
        /// </summary>
        public DateTime? OrderTime { get; set; }

        /// <summary>
        /// 订舱时间
        /// </summary>
        public DateTime? ShippingSpaceTime { get; set; }

        /// <summary>
        /// 开船时间
        /// </summary>
        public DateTime? DepartureTime { get; set; }

        /// <summary>
        /// 目的港放行时间
        /// </summary>
        public DateTime? PortOfDischargeTime { get; set; }

        /// <summary>
        /// 提柜时间
        /// </summary>
        public DateTime? DeliveryTime { get; set; }

        /// <summary>
        /// 到仓时间
        /// </summary>
        public DateTime? ArriveWarehouseTime { get; set; }

        /// <summary>
        /// 修改时间
        /// </summary>
        public DateTime? UpdateTime { get; set; }
        /// <summary>
        /// 是否爬取过程存在异常
        /// </summary>
        public bool? IsCrawlException { get; set; }

    }
}
