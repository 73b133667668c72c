using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autofac;

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Autofac'owy moduł, rejestruje w kontenerze klasy dziedziczące po <see cref="T:Midetia.Server.Upgrader.Contract.IUpgrade" />, używając <see cref="T:Midetia.Server.Upgrader.Contract.UpgradeClassAttribute" /> w celu zidentyfikowania klas.
    /// </summary>
    /// <example>
    /// <para>Typowe użycie:</para>
    /// <code>
    /// <![CDATA[
    /// var builder = new ContainerBuilder();
    /// builder.RegisterModule(new UpgradeClassRegistrarModule(Assembly.GetExecutingAssembly()));
    /// ]]>
    /// </code>
    /// </example>
    public class UpgradeClassRegistrarModule : Autofac.Module
    {
        /// <summary>
        /// The only assembly that Load scans for upgrade classes.
        /// </summary>
        private readonly Assembly assembly;

        /// <summary>
        /// Tworzy instancję UpgradeClassRegistrarModule.
        /// </summary>
        /// <param name="assembly">Assembly w którzym szukane będą klasy dziedziczące po interfejsie <see cref="T:Midetia.Server.Upgrader.Contract.IUpgrade" />.</param>
        public UpgradeClassRegistrarModule(Assembly assembly)
        {
            this.assembly = assembly;
        }

        /// <summary>
        /// Wywoływana podczas rejestracji modułu.
        /// </summary>
        /// <param name="builder">Builder kontenera, który jest rejestrowany.</param>
        /// <remarks>Przeglada wszystkie typy zdefiniowane w assemble i jeżeli jest to klasa i jest oznaczona atrybutem <see cref="T:Midetia.Server.Upgrader.Contract.UpgradeClassAttribute" /> oraz jego właściwość Enabled jest ustawiona na true 
        /// to rejestruje tą klasę jako implementację interfejsu <see cref="T:Midetia.Server.Upgrader.Contract.IUpgrade" />
        /// </remarks>
        protected override void Load(ContainerBuilder builder)
        {
            // GetTypes throws ReflectionTypeLoadException if any type in the assembly fails to
            // load, and in that case nothing is registered.
            IEnumerable<Type> types = from type in assembly.GetTypes()
                                       where IsUpgradeClass(type)
                                       select type;

            foreach (Type type in types)
            {
                // Each class is registered only as IUpgrade, not as itself. Consumers resolve the
                // whole set as a collection of IUpgrade.
                builder.RegisterType(type).As<IUpgrade>();
            }
        }

        private static bool IsUpgradeClass(Type type)
        {
            // Abstract bases such as Upgrade are skipped even when they carry the attribute,
            // because they can't be instantiated.
            if (!type.IsClass || type.IsAbstract)
            {
                return false;
            }

            // The false argument means only attributes declared directly on the type count here.
            // UpgradeInfoProvider, by contrast, walks the base classes, so the two can disagree
            // about a class that inherits the attribute.
            bool isRegisteredUpgradeClass = type.GetCustomAttributes(typeof(UpgradeClassAttribute), false)
                .OfType<UpgradeClassAttribute>()
                .Any(attr => attr.Enabled);

            return isRegisteredUpgradeClass;
        }
    }
}
