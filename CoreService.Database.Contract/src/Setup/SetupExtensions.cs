namespace CoreService.Database.Contract.Setup
{
    using System.Linq;

    public static class SetupExtensions
    {
        /// <summary>
        /// Converts textual representation of a path in the configuration (eg. "foo/bar/baz") into an actual key
        /// in current configuration instance.
        /// </summary>
        /// <param name="self">The configuration instance.</param>
        /// <param name="setupKeyPath">The path.</param>
        /// <returns>A key of the configuration instance.</returns>
        public static ISetupKey ParsePathString(this ISetup self, string setupKeyPath)
        {
            // Both separators are accepted, so "foo\bar/baz" walks foo, then bar, then baz.
            const char slash = '/';
            const char backslash = '\\';

            ISetupKey root = self.GetRoot();

            // Empty segments from a leading, trailing or doubled slash are looked up as "" names.
            // An empty path looks up a single "" key under the root.
            return setupKeyPath
                .Split(new[] { slash, backslash })
                .Aggregate(
                    root,
                    (current, part) => current[part]);
        }
    }
}
