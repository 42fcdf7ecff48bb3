// Stands in for DevExpress.XtraSplashScreen.IOverlaySplashScreenHandle: an overlay that can be closed.
namespace DevExpress.XtraSplashScreen
{
    public interface IOverlaySplashScreenHandle
    {
        void Close();
    }
}
