/*
 * Defines numbered FBA statuses: five run from 1 to 5, and Invalid is -1.
 */
namespace Selmevan.Amazon.Entity.ERP
{
    public enum FBAStatusType
    {
        ToSubmit = 1,
        PurchaseConfirm = 2,
        WarehouseOperation = 3,
        OnTheWay = 4,
        End = 5,
        Invalid = -1,
    }
}
