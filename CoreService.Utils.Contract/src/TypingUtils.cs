using System;

namespace CoreService.Utils.Contract
{
    public static class TypingUtils
    {
        /// <summary>
        /// True for the built-in integral and floating-point types (sbyte … decimal) and their
        /// nullable forms; false for enums, char and everything else.
        /// </summary>
        public static bool IsNumeric(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                return false;
            }

            var code = Type.GetTypeCode(type);
            return code >= TypeCode.SByte && code <= TypeCode.Decimal;
        }
    }
}
