/*
 * Field-only shapes for a list of Google orders with notification ids.
 */
using JsonFx.Json;

public class GoogleOrder {
	public string orderId;
	public string notificationId;
}

public class GoogleOrderList{
	public GoogleOrder[] orders;
}
