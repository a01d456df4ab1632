/*
 * Delivery options for an advance-pay transaction; the default value 0 is Standard.
 */
namespace ZalroTro.Mobile.Shared.Enums
{
    public enum AdvancePayTransactionDeliveryType
    {
        Standard =  0,
        Express  =  1,
    }
}
