/*
 * Holds tax registration details for one Amazon order: the registration type, its place from
 * country down to city, and a warehouse id, tied to the order by AmazonOrderId.
 */
namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 税务注册详细信息
    /// </summary>
    public class TaxRegistrationDetails
    {
        public int TaxRegistrationId { get; set; }
        public string TaxRegistrationType { get; set; }
        public string Country { get; set; }
        public string State { get; set; }
        public string District { get; set; }
        public string Province { get; set; }
        public string City { get; set; }
        public string WarehouseId { get; set; }
        public string AmazonOrderId { get; set; }
    }
}
