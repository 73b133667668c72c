/*
 * Finds upgrade classes in the application directory's assembly files that match a file mask, and
 * returns their upgrade infos grouped by component. A type qualifies if it is a non-abstract class
 * carrying UpgradeClassAttribute. Each qualifying type is turned into an UpgradeInfo, and null
 * results are discarded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Midetia.Server.Plugins.Discovery;
using Midetia.Server.Upgrader.Contract;

namespace Midetia.Server.Upgrader.UpgradeValidation
{
    internal class FileUpgradeInfoProvider : IOrderedUpgradeInfoProvider
    {
        private readonly string upgradeFileMask;

        public FileUpgradeInfoProvider(string upgradeFileMask)
        {
            this.upgradeFileMask = upgradeFileMask;
        }

        #region Implementation of IOrderedUpgradeInfoProvider

        public IOrderedEnumerable<IGrouping<string, UpgradeInfo>> GetOrderedUpgradeInfos()
        {
            // Sorting by upgrade number before grouping keeps each group in number order, because
            // GroupBy preserves source order. Groups are then ordered by the priority of their
            // first upgrade.
            return GetUpgradeInfos()
                   .OrderBy(ui => ui.UpgradeNumber)
                   .GroupBy(ui => ui.ComponentName)
                   .OrderBy(component => component.First().ComponentPriority);
        }

        #endregion

        private IEnumerable<UpgradeInfo> GetUpgradeInfos()
        {
            return GetUpgradeTypes().Select(UpgradeInfoProvider.FromUpgradeClass).Where(ui => !(ui is null)).ToList();
        }

        private IEnumerable<Type> GetUpgradeTypes()
        {
            var assemblyFiles = GetUpgradeAssemblyFiles();
            return ReflectionOnlyTypeFinder.FindTypes(IsUpgradeType, assemblyFiles, null);
        }

        private IEnumerable<FileInfo> GetUpgradeAssemblyFiles()
        {
            //NOTE: BaseDirectory gets set by the process that loaded the AppDomain, e.g. IIS or MSTest.exe
            var appBinDirectory = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // The mask may hold wildcards such as "*.dll", and only the top directory is searched.
            return appBinDirectory.GetFiles(upgradeFileMask);
        }

        private static bool IsUpgradeType(Type type)
        {
            if (!type.IsClass || type.IsAbstract)
            {
                return false;
            }

            // CustomAttributeData reads attributes without constructing them. Comparing full type
            // names matches the attribute even when its type comes from a separately loaded copy
            // of the assembly.
            return CustomAttributeData.GetCustomAttributes(type).Any(cad => cad.Constructor.DeclaringType.FullName == typeof(UpgradeClassAttribute).FullName);
        }
    }
}
