/*
 * Pairs a legend's column count with its element count in one small value type.
 */
namespace telteZo.Modules.WaterfallWizard
{
    public struct LegendStruct
    {
        public int NumColumns;
        public int NumElements;

        public LegendStruct(int numCol, int numEl)
        {
            this.NumColumns = numCol;
            this.NumElements = numEl;
        }
    }
}
