using System;

namespace telteZo.Core
{
    public static partial class Settings
    {
        /// <summary>
        /// Typed read for callers that name the type: hands on to the reader for
        /// <typeparamref name="T"/> (bool, int, float, DateTime or string).
        /// </summary>
        public static T Read<T>(string setting, T defaultValue, bool ignoreEmpty = false)
        {
            object value;
            switch (defaultValue)
            {
                case bool b:
                    value = Read(setting, b);
                    break;
                case int i:
                    value = Read(setting, i);
                    break;
                case float f:
                    value = Read(setting, f);
                    break;
                case DateTime d:
                    value = Read(setting, d);
                    break;
                default:
                    if (typeof(T) != typeof(string))
                    {
                        throw new NotSupportedException(typeof(T).Name);
                    }
                    value = Read(setting, (string)(object)defaultValue, ignoreEmpty);
                    break;
            }

            return (T)value;
        }
    }
}
