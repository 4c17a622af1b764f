/*
 * Declares two parameterless void delegate types for buy and register selection events.
 */
namespace Jalteren.Licensing
{
    public delegate void ELicenseTrialPeriodForm_BuySelected_EventHandler();
    public delegate void ELicenseTrialPeriodForm_RegisterSelected_EventHandler();
}
