namespace MarketplaceWebServiceOrders.Model { public class Order {} public class OrderItem {} public class Money {} }
namespace FBAInboundServiceMWS.Model { public class InboundShipmentInfo {} public class InboundShipmentItem {} }
