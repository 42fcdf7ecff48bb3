// Stand-in for Microsoft.Office.Core.MsoBlackWhiteMode (values the code uses).
namespace Microsoft.Office.Core
{
    public enum MsoBlackWhiteMode
    {
        msoBlackWhiteMixed = -2,
        msoBlackWhiteAutomatic = 1,
        msoBlackWhiteGrayScale = 2,
        msoBlackWhiteLightGrayScale = 3,
        msoBlackWhiteInverseGrayScale = 4,
        msoBlackWhiteGrayOutline = 5,
        msoBlackWhiteBlackTextAndLine = 6,
        msoBlackWhiteHighContrast = 7,
        msoBlackWhiteBlack = 8,
        msoBlackWhiteWhite = 9,
        msoBlackWhiteDontShow = 10
    }
}
