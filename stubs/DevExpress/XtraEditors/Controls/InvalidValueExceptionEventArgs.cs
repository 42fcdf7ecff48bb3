// Stands in for DevExpress.XtraEditors.Controls.InvalidValueExceptionEventArgs: an entered value the editor refused.
using System;
namespace DevExpress.XtraEditors.Controls
{
    public class InvalidValueExceptionEventArgs : EventArgs
    {
        public InvalidValueExceptionEventArgs(object value, string errorText)
        {
            Value = value;
            ErrorText = errorText;
        }

        public object Value { get; }
        public string ErrorText { get; set; }
        public ExceptionMode ExceptionMode { get; set; } = ExceptionMode.DisplayError;
    }
}
