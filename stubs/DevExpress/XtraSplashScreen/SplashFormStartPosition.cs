// Stands in for DevExpress.XtraSplashScreen.SplashFormStartPosition.
namespace DevExpress.XtraSplashScreen
{
    public enum SplashFormStartPosition { Default, Manual }
}
