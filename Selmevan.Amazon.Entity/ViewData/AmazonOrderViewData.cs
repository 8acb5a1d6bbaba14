/*
 * Result shapes for order queries, plus a generic wrapper whose data sits under one Payload
 * member.
 */
using System.Collections.Generic;

namespace Selmevan.Amazon.Entity.ViewData
{
    public class AmazonOrderViewData : ViewDataBase
    {
        public string LastUpdatedBefore { get; set; }

        public string CreatedBefore { get; set; }

        public List<MarketplaceWebServiceOrders.Model.Order> Orders { get; set; }
    }
    /// <summary>
    /// T is the type of whatever the Payload member holds.
    /// </summary>
    public class OrderPayload<T>
    {
        public T Payload { get; set; }
    }
}
