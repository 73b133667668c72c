/*
 * Value and value type of a setup key, kept apart from the key's identity.
 */
namespace CoreService.Database.Setup
{
    public class SetupKeyValueOnly
    {
        public string Value { get; set; }
        public SetupKeyValueType ValueType { get; set; }
    }
}
