/*
 * Request parameters for a single order's line items.
 */
namespace Selmevan.Amazon.Entity.RequestData
{
    /// <summary>
    /// Shared request fields plus the one order being asked about.
    /// </summary>
    public class OrderItemParam : BaseParam
    {
        public string AmazonOrderId { get; set; }
    }
}
