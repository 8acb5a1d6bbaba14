namespace Selmevan.Amazon.Entity.RequestData
{
    /// <summary>
    /// ShopName here hides BaseParam.ShopName; the two values are separate, so callers should set
    /// the one the consumer reads.
    /// </summary>
    public class GetShipLabelsParam : BaseParam
    {
        public string ShipmentId { get; set; }

        /// <summary>
        /// Hides the inherited ShopName; set through a base reference, this property is left
        /// untouched.
        /// </summary>
        public string ShopName { get; set; }

        /// <summary>
        /// "PackageLabel_Letter_2", "PackageLabel_Letter_6", "PackageLabel_Plain_Paper", "PackageLabel_A4_2", "PackageLabel_A4_4", or "PackageLabel_Thermal".
        /// </summary>
        public string PageType { get; set; }

        /// <summary>
        /// Required if LabelType = BOX. Min value: 1. Max value: 999.
        /// </summary>
        public int NumberOfPackages { get; set; }

        /// <summary>
        /// "BARCODE_2D", "UNIQUE", "PALLET, or "BOX".
        /// </summary>
        public string LabelType { get; set; }

        /// <summary>
        /// Required if LabelType = PALLET. Min value: 1. Max value: 99.
        /// </summary>
        public int NumberOfPallets { get; set; }
    }
    /// <summary>
    /// Same label options as GetShipLabelsParam without the connection details; the counts default
    /// to 0, which is outside the documented ranges, so set the one the label type needs.
    /// </summary>
    public class GetShipLabelsUrlParam
    {
        public string ShipmentId { get; set; }

        public string ShopName { get; set; }

        /// <summary>
        /// "PackageLabel_Letter_2", "PackageLabel_Letter_6", "PackageLabel_Plain_Paper", "PackageLabel_A4_2", "PackageLabel_A4_4", or "PackageLabel_Thermal".
        /// </summary>
        public string PageType { get; set; }

        /// <summary>
        /// Required if LabelType = BOX. Min value: 1. Max value: 999.
        /// </summary>
        public int NumberOfPackages { get; set; }

        /// <summary>
        /// "BARCODE_2D", "UNIQUE", "PALLET, or "BOX".
        /// </summary>
        public string LabelType { get; set; }

        /// <summary>
        /// Required if LabelType = PALLET. Min value: 1. Max value: 99.
        /// </summary>
        public int NumberOfPallets { get; set; }
    }
}
