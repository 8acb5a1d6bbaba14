/*
 * Holds a shipment's ship-from address; the database sets Id on save, and
 * ShipmentDataService.SaveShipFromAddress returns it to the caller.
 */
namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 发货地址
    /// </summary>
    public class ShipFromAddress : BaseEntity
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string AddressLine1 { get; set; }
        public string DistrictOrCounty { get; set; }
        public string City { get; set; }
        public string StateOrProvinceCode { get; set; }
        public string CountryCode { get; set; }
        public string PostalCode { get; set; }
    }
}
