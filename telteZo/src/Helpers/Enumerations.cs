/*
 * Shared enumerations and one delegate used across the add-in. They cover form placement, DPI
 * kinds, bullet styles, aspect-ratio modes, text properties, hash methods, and the callback and
 * options for a file copy that reports progress. CopyFileOptions is the only flag set here.
 */
using System;
using System.IO;

namespace telteZo.Helpers
{
    public enum FormLocation
    {
        Default,
        Center,
        NearCursor
    };

    public enum DpiType
    {
        Effective = 0,
        Angular = 1,
        Raw = 2
    }
    public enum BulletType
    {
        None = 0,
        Normal = 1,
        Number = 2,
        LowerCaseLetter = 3,
        UpperCaseLetter = 4,
        LowerCaseRoman = 5,
        UpperCaseRoman = 6
    }
    public enum KeepAspectRatioMode
    {
        KeepWidth = 1,
        KeepHeight = 2,
    }
    public enum Property
    {
        Bold = 1,
        Italic = 2,
        Underline = 3,
        Bullet = 4,
        Superscript = 5,
        Subscript = 6,
        None = 7
    }
    public enum HashMethod
    {
        Undefined,
        MD5,
        PBKDF2SHA1
    }

    public delegate CopyFileCallbackAction CopyFileCallback(FileInfo source, FileInfo destination, object state, long totalFileSize, long totalBytesTransferred);

    public enum CopyFileCallbackAction
    {
        Continue = 0,
        Cancel = 1,
        Stop = 2,
        Quiet = 3
    }

    [Flags]
    public enum CopyFileOptions
    {
        None = 0,
        FailIfDestinationExists = 1,
        Restartable = 2,
        AllowDecryptedDestination = 8,
        /// <summary>
        /// The values skip 4, so All sets bits 1, 2 and 8 and is not a contiguous mask.
        /// </summary>
        All = FailIfDestinationExists | Restartable | AllowDecryptedDestination // 11
    }
}
