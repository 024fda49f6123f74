/*
 * Outcomes of an in-app purchase flow, numbered zero to six in order.
 */
#region Enumerations
public enum InAppType
{
    InAppNoPayment, // 0
    InAppNoWantToBuy, // 1
    InAppWantToBuy, // 2
    InAppFailed, // 3
    InAppRestored, // 4
    InAppRestoredFailed, // 5
    InAppBuyed, // 6
}
#endregion
