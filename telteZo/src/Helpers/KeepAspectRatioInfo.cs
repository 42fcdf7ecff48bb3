namespace telteZo.Helpers
{
    /// <summary>
    /// The keep mode and width/height ratio recorded for a shape before its group is stretched.
    /// </summary>
    public class KeepAspectRatioInfo
    {
        public KeepAspectRatioMode Mode { get; private set; }
        public float Ratio { get; private set; }

        public KeepAspectRatioInfo(KeepAspectRatioMode mode, float ratio)
        {
            Mode = mode;
            Ratio = ratio;
        }
    }
}
