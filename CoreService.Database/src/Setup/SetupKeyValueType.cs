/*
 * Tags how a setup key's stored text is meant to be read.
 */
namespace CoreService.Database.Setup
{
    public enum SetupKeyValueType
    {
        None,
        BoolType,
        NumericType,
        StringType
    }
}
