/*
 * Delivery mechanism codes 0 to 3, with MessageStore as zero.
 */
namespace MAPI33.WellKnownValues
{
    public enum PR_EMS_AB_DELIVERY_MECHANISM : uint
    {
        MessageStore = (0),
        OSI = (3),
        XAPIARetrievalQueue = (2),
        APIADeliveryQueue = (1),
    }
}
