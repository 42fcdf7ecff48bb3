// Stands in for DevExpress.XtraSplashScreen.ParentFormState.
namespace DevExpress.XtraSplashScreen
{
    public enum ParentFormState { Locked, Unlocked }
}
