using System;
using System.Collections.Generic;
using System.Linq;

namespace Midetia.Server.Plugins
{
    /// <summary>
    /// Orders nodes so that each node comes before its dependencies; reversed, dependencies come
    /// first and unrelated nodes keep their input order.
    /// </summary>
    public static class TopologicalSorter
    {
        public static IEnumerable<T> Sort<T>(IEnumerable<T> nodes, Func<T, IEnumerable<T>> getDependencies)
        {
            var nodeList = nodes.ToList();
            var dependenciesFirst = new List<T>();
            var visited = new HashSet<T>();
            var visiting = new HashSet<T>();

            Action<T> visit = null;
            visit = node =>
            {
                if (visited.Contains(node))
                    return;
                if (!visiting.Add(node))
                    throw new InvalidOperationException("Cyclic dependency found at: " + node);

                // Null dependencies stand for ones missing from the set (already logged) and are skipped.
                foreach (var dependency in getDependencies(node).Where(d => d != null && nodeList.Contains(d)))
                    visit(dependency);

                visiting.Remove(node);
                visited.Add(node);
                dependenciesFirst.Add(node);
            };

            nodeList.ForEach(visit);
            dependenciesFirst.Reverse();
            return dependenciesFirst.AsReadOnly();
        }
    }
}
