/*
 * Turns PascalCase entity and property names into underscore-separated database names and exposes
 * them as Fluent NHibernate conventions. One convention applies to every class and one to every
 * property. Both run through UnderscorePascal, which only differs in the case function it is
 * given.
 */
using System;
using System.Collections.Generic;
using System.Text;
using FluentNHibernate.Conventions;
using FluentNHibernate.Conventions.Helpers;
using FluentNHibernate.Conventions.Instances;
using FluentNHibernate.Conventions.Inspections;

namespace Midetia.Server.Database.Config
{
    public static class NHibernateConventionHelper
    {
        public static IEnumerable<IConvention> GetDefaultConventions()
        {
            yield return ConventionBuilder.Class.Always(c =>
            {
                // Table names are wrapped in double quotes, e.g. entity OrderLine maps to table
                // "order_line". Column names below are not quoted.
                c.Table(string.Format("\"{0}\"", c.EntityType.Name.AllLowercaseWithUnderscores()));
            });
            yield return ConventionBuilder.Property.Always(p => p.Column(p.Property.Name.AllLowercaseWithUnderscores()));
        }

        public static string AllLowercaseWithUnderscores(this string name)
        {
            return name.UnderscorePascal(char.ToLower);
        }

        public static string AllUppercaseWithUnderscores(this string name)
        {
            return name.UnderscorePascal(char.ToUpper);
        }

        private static string UnderscorePascal(this string text, Func<char, char> changeCase)
        {
            // A null or empty name throws ArgumentException instead of producing an empty
            // identifier.
            if (string.IsNullOrEmpty(text))
            {
                throw new ArgumentException("Expected value, but got empty string", "text");
            }

            var sb = new StringBuilder();

            for (int i = 0; i < text.Length; i++)
            {
                // An underscore goes before every uppercase character except the first, so runs of
                // capitals split letter by letter: OrderID becomes order_i_d. Lowercase letters
                // and digits pass through unchanged.
                if (char.IsUpper(text[i]) && i > 0)
                    sb.Append('_');

                sb.Append(changeCase(text[i]));
            }

            return sb.ToString();
        }
    }
}
