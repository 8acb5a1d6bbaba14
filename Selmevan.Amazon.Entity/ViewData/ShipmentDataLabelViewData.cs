/*
 * Holds the URL used to download shipment labels.
 */
namespace Selmevan.Amazon.Entity.ViewData
{
    public class ShipmentDataLabelViewData
    {
        public string DownloadURL { get; set; }
    }
}
