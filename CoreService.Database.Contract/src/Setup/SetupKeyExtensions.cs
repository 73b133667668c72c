namespace CoreService.Database.Contract.Setup
{
    public static class SetupKeyExtensions
    {
        /// <summary>
        /// Attempts to get value of a sub-key. Returns <paramref name="defaultValue"/> if the sub-key is missing.
        /// </summary>
        /// <typeparam name="T">Type of the returned value.</typeparam>
        /// <param name="self">The parent key.</param>
        /// <param name="subKeyName">Name of the sub-key.</param>
        /// <param name="defaultValue">Default value returned in case of missing sub-key.</param>
        /// <returns>A value of the sub-key.</returns>
        public static T GetSubKeyValueOr<T>(this ISetupKey self, string subKeyName, T defaultValue)
        {
            // The default covers only a missing sub-key. A sub-key that exists but has no value
            // still goes through GetVal.
            return self.HasKey(subKeyName)
                    ? self.GetKey(subKeyName).GetVal<T>()
                    : defaultValue;
        }

        /// <summary>
        /// Reads this key's own value, not a sub-key's.
        /// </summary>
        public static string GetRequiredString(this ISetupKey self)
        {
            string value = self.GetVal<string>();

            // Whitespace-only counts as absent, just like null or empty.
            if (string.IsNullOrWhiteSpace(value))
            {
                throw new SetupKeyIncorrectValueException(self, value, "key value is required");
            }

            return value;
        }
    }
}
