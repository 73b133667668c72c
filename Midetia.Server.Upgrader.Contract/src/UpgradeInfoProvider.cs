/*
 * Builds an UpgradeInfo from the UpgradeClassAttribute settings declared on an upgrade type and on
 * its base classes. FromUpgradeClass walks the hierarchy from the most basic class down to the
 * given type and reads raw attribute data rather than attribute instances. A named value set lower
 * in the hierarchy overrides the same value set higher up, and unset values keep the inherited or
 * default ones. The merged settings are copied into a new UpgradeInfo, or null is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Midetia.Server.Upgrader.Contract
{
    /// <summary>
    /// Klasa zawierająca przeciążone metody do określenia informacji o upgradzie.
    /// </summary>
    public static class UpgradeInfoProvider
    {
        /// <summary>
        /// Określa informacje o upgradzie z implementacji klasy <see cref="T:Midetia.Server.Upgrader.Contract.IUpgrade" />.
        /// </summary>
        /// <param name="upgradeClassCandidate">Typ implementacji klasy <see cref="T:Midetia.Server.Upgrader.Contract.IUpgrade" />.</param>
        /// <returns>Obiekt <see cref="T:Midetia.Server.Upgrader.Contract.UpgradeInfo" /> dostarczający informacji o upgradzie.</returns>
        /// <remarks>Jeżeli dany upgrade (reprezentowany przez typ podany w upgradeClassCandida) oznaczony jest właściwością Enabled na true, atrybutem <see cref="T:Midetia.Server.Upgrader.Contract.UpgradeClassAttribute" /> to ta metoda zwraca instancję UpgradeInfo w przeciwnym razie zwraca null.</remarks>
        public static UpgradeInfo FromUpgradeClass(Type upgradeClassCandidate)
        {
            // Starts from the attribute's defaults (Version 1, Enabled true, other numbers zero,
            // ForceNewVersion false, ComponentName null); only named arguments found in the
            // hierarchy change them.
            UpgradeClassAttribute attribute = new UpgradeClassAttribute();

            bool upgradeClassAttributeFound = false;
            // Base-first order makes later assignments win, e.g. base Version = 2 and derived
            // Version = 3 gives 3, while a derived class that sets nothing keeps the base value.
            var upgradeClassHierarchyFromMostBase = GetUpgradeClassHierarchyFromMostBase(upgradeClassCandidate);
            foreach (Type t in upgradeClassHierarchyFromMostBase)
            {
                CustomAttributeData[] customAttributes = CustomAttributeData.GetCustomAttributes(t).ToArray();
                foreach (CustomAttributeData attributeData in customAttributes)
                {
                    // The comparison uses the full type name of the attribute constructor's
                    // declaring type, not type identity.
                    if (attributeData.Constructor.DeclaringType.FullName == typeof(UpgradeClassAttribute).FullName)
                    {
                        upgradeClassAttributeFound = true;
                        if (null != attributeData.NamedArguments)
                        {
                            foreach (CustomAttributeNamedArgument arg in attributeData.NamedArguments)
                            {
                                // A recognized property is copied only when its argument type
                                // matches exactly; any other named argument is skipped.
                                if (arg.MemberInfo.Name == "UpgradeNumber" && arg.TypedValue.ArgumentType == typeof(uint)) 
                                {
                                    attribute.UpgradeNumber = (uint)arg.TypedValue.Value;
                                }
                                else if (arg.MemberInfo.Name == "Version" && arg.TypedValue.ArgumentType == typeof(uint)) 
                                {
                                    attribute.Version = (uint)arg.TypedValue.Value;
                                }
                                else if (arg.MemberInfo.Name == "ForceNewVersion" && arg.TypedValue.ArgumentType == typeof(bool)) 
                                {
                                    attribute.ForceNewVersion = (bool)arg.TypedValue.Value;
                                }
                                else if (arg.MemberInfo.Name == "Enabled" && arg.TypedValue.ArgumentType == typeof(bool)) 
                                {
                                    attribute.Enabled = (bool)arg.TypedValue.Value;
                                }
                                else if (arg.MemberInfo.Name == "ComponentName" && arg.TypedValue.ArgumentType == typeof(string)) 
                                {
                                    attribute.ComponentName = (string)arg.TypedValue.Value;
                                }
                                else if (arg.MemberInfo.Name == "ComponentPriority" && arg.TypedValue.ArgumentType == typeof(uint)) 
                                {
                                    attribute.ComponentPriority = (uint)arg.TypedValue.Value;
                                }
                            }
                        }
                    }
                }
            }

            // Yields null when no class in the hierarchy carries the attribute, or when the merged
            // Enabled ends up false.
            if (upgradeClassAttributeFound && attribute.Enabled)
            {
                return FromUpgradeClassAttribute(attribute);
            }

            return null;
        }

        /// <summary>
        /// Collects the type and its base classes, stopping before object, then reverses the list
        /// so it runs from the most basic class to the given type; a null type gives an empty list.
        /// </summary>
        private static IEnumerable<Type> GetUpgradeClassHierarchyFromMostBase(Type type)
        {
            var hierarchy = new List<Type>();
            var currentType = type;
            while(currentType != null && currentType != typeof(object))
            {
                hierarchy.Add(currentType);
                currentType = currentType.BaseType;
            }
            hierarchy.Reverse();

            return hierarchy;
        }

        /// <summary>
        /// Copies the merged settings; Enabled is not carried over, and ExecutionTime keeps its
        /// default value.
        /// </summary>
        private static UpgradeInfo FromUpgradeClassAttribute(UpgradeClassAttribute attribute)
        {
            UpgradeInfo upgradeInfo = new UpgradeInfo()
            {
                UpgradeNumber = attribute.UpgradeNumber,
                Version = attribute.Version,
                ForceNewVersion = attribute.ForceNewVersion,
                ComponentName = attribute.ComponentName,
                ComponentPriority = attribute.ComponentPriority
            };

            return upgradeInfo;
        }
    }
}
