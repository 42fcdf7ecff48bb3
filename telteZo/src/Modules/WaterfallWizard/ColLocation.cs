namespace telteZo.Modules.WaterfallWizard
{
    /// <summary>
    /// The two value-side edges of a column: Up is the top (Column) or right (Bar), Down the other edge.
    /// </summary>
    public struct ColLocation
    {
        public float Up;
        public float Down;

        public ColLocation(float up, float down)
        {
            Up = up;
            Down = down;
        }
    }
}
