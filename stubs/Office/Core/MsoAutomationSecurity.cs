// Stand-in for Microsoft.Office.Core.MsoAutomationSecurity (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoAutomationSecurity
    {
        msoAutomationSecurityLow = 1,
        msoAutomationSecurityByUI = 2,
        msoAutomationSecurityForceDisable = 3
    }
}
