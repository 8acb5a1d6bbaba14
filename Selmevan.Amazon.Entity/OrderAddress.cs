using SqlSugar;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Selmevan.Amazon.Entity
{
    /// <summary>
    /// 订单收货地址
    /// </summary>
    public class OrderAddress : BaseEntity
    {
        /// <summary>
        /// SqlSugar identity key; the database assigns it on insert, and Order.ShippingAddressId
        /// points to it. Every field except the key may be null. IsAddressSharingConfidential is a
        /// nullable bool, so unknown is kept apart from false. Phone and Name are stored as
        /// received.
        /// </summary>
        [SugarColumn(IsPrimaryKey = true, IsIdentity = true)]
        public int Id { set; get; }

        /// <summary>	Name</summary>
        public string Name { set; get; }

        /// <summary>	AddressLine1</summary>
        public string AddressLine1 { set; get; }

        /// <summary>	AddressLine2</summary>
        public string AddressLine2 { set; get; }

        /// <summary>	AddressLine3</summary>
        public string AddressLine3 { set; get; }

        /// <summary>	City</summary>
        public string City { set; get; }

        /// <summary>	CountryCode</summary>
        public string CountryCode { set; get; }

        /// <summary>	PostalCode</summary>
        public string PostalCode { set; get; }

        /// <summary>	County</summary>
        public string County { set; get; }

        /// <summary>	District</summary>
        public string District { set; get; }

        /// <summary>	StateOrRegion</summary>
        public string StateOrRegion { set; get; }

        /// <summary>	Municipality</summary>
        public string Municipality { set; get; }

        /// <summary>	Phone</summary>
        public string Phone { set; get; }

        /// <summary>	AddressType</summary>
        public string AddressType { set; get; }

        /// <summary>	IsAddressSharingConfidential</summary>
        public bool? IsAddressSharingConfidential { set; get; }
    }
}
