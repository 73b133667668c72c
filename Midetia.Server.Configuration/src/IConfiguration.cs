/*
 * Declares typed configuration lookups by key: single values, lists with or without a separator,
 * sections, and a bool-returning try form.
 */
namespace Midetia.Server.Configuration
{
    using System.Collections.Generic;

    public interface IConfiguration
    {
        T GetValue<T>(string key);

        IList<T> GetValueList<T>(string key, char separator);

        IList<T> GetValueList<T>(string key);

        T GetSection<T>(string key);

        bool TryGetValue<T>(string key, out T value);
    }
}
