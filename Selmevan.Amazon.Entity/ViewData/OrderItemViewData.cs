/*
 * Line items returned for one order, together with that order's id.
 */
using System.Collections.Generic;

namespace Selmevan.Amazon.Entity.ViewData
{
    public class OrderItemViewData : ViewDataBase
    {
        public List<MarketplaceWebServiceOrders.Model.OrderItem> OrderItems { get; set; }

        public string AmazonOrderId { get; set; }
    }
}
