using System;

namespace Selmevan.Amazon.Entity.ERP
{
    /// <summary>
    /// A stock-out record for an outbound plan. Non-nullable dates and amounts default to
    /// DateTime.MinValue and zero when they are not set, so a zero weight or volume can mean either
    /// "not yet measured" or a real zero. The nullable dates are filled as the plan moves through
    /// purchase confirmation, delivery, completion or invalidation, and null means that step has
    /// not happened. ContainerType is stored as an int even though its comment lists LCL as one of
    /// the options.
    /// </summary>
    public class FBAPlanStockOut
    {
        /// <summary>
        /// 计划单号
        /// </summary>
        public string PlanNo { get; set; }

        /// <summary>
        /// 出库单号
        /// </summary>
        public string StockOutNo { get; set; }

        /// <summary>
        /// 发货账号
        /// </summary>
        public string AccountNo { get; set; }

        /// <summary>
        /// 配送方式
        /// </summary>
        public int ShippingMethod { get; set; }

        /// <summary>
        /// 计划送达时间
        /// </summary>
        public DateTime PlanDeliveryDate { get; set; }

        /// <summary>
        /// 中转仓库
        /// </summary>
        public int TransitWarehouseId { get; set; }

        /// <summary>
        /// 船期
        /// </summary>
        public int HeadWay { get; set; }

        /// <summary>
        /// 物流方式
        /// </summary>
        public string LogisticsType { get; set; }

        /// <summary>
        /// 物流单号
        /// </summary>
        public string LogisticsNo { get; set; }

        /// <summary>
        /// FBA仓编码
        /// </summary>
        public string FBAWarehouseCode { get; set; }

        /// <summary>
        /// 预计MSKU数
        /// </summary>
        public int PlanMSKUCount { get; set; }

        /// <summary>
        /// 预计发货量
        /// </summary>
        public int PlanQty { get; set; }

        /// <summary>
        /// 实际MSKU数
        /// </summary>
        public int ActualMSKUCount { get; set; }

        /// <summary>
        /// 实际发货量
        /// </summary>
        public int ActualShipmentQty { get; set; }

        /// <summary>
        /// 预计重量
        /// </summary>
        public decimal ForecastWeight { get; set; }

        /// <summary>
        /// 预计体积
        /// </summary>
        public decimal ForecastVolume { get; set; }

        /// <summary>
        /// 实际重量
        /// </summary>
        public decimal ActualWeight { get; set; }

        /// <summary>
        /// 实际体积
        /// </summary>
        public decimal ActualVolume { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 状态 
        /// </summary>
        public FBAStatusType Status { get; set; }

        /// <summary>
        /// 创建人
        /// </summary>
        public string CreateUser { get; set; }

        /// <summary>
        /// 更新人
        /// </summary>
        public string UpdateUser { get; set; }

        /// <summary>
        /// 采购负责人
        /// </summary>
        public string PurchaseUser { get; set; }

        /// <summary>
        /// 配送人
        /// </summary>
        public string DeliveryUser { get; set; }

        /// <summary>
        /// 最终更改人
        /// </summary>
        public string EndUser { get; set; }

        /// <summary>
        /// 录入时间
        /// </summary>
        public DateTime CreateDate { get; set; }

        /// <summary>
        /// 采购确认发货量时间
        /// </summary>
        public DateTime? PurchaseConfirmDate { get; set; }

        /// <summary>
        /// 配送时间
        /// </summary>
        public DateTime? DeliveryDate { get; set; }

        /// <summary>
        /// 完成时间
        /// </summary>
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// 作废时间
        /// </summary>
        public DateTime? InvalidDate { get; set; }

        /// <summary>
        /// 更新时间
        /// </summary>
        public DateTime? UpdateDate { get; set; }

        /// <summary>
        /// 配送信息JSON
        /// </summary>
        public string ShippingDistribution { get; set; }

        /// <summary>
        /// 进中转仓时间
        /// </summary>
        public DateTime? ToWarehouseDate { get; set; }
        #region 2021.9.6新增字段
        /// <summary>
        /// 订单号。若是海运，是FBA 提柜信息的订单编号，若是空运，是FBA 空运单号
        /// </summary>
        public string OrderNo { get; set; }
        /// <summary>
        /// 海运提单号
        /// </summary>
        public string BillLadingNo { get; set; }
        /// <summary>
        /// 柜型(20-整柜;40-整柜;LCL-拼柜)
        /// </summary>
        public int? ContainerType { get; set; }
        /// <summary>
        /// 中转仓一件代发海运出港口
        /// </summary>
        public string DeparturePort { get; set; }
        /// <summary>
        /// 中转仓一件代发海运出港日期
        /// </summary>
        public DateTime? DepartureDate { get; set; }
        /// <summary>
        /// 空运到港时间
        /// </summary>
        public DateTime? ToPortDate { get; set; }
        #endregion
    }
}
