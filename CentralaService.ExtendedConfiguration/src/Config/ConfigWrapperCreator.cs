/*
 * Builds a class at run time that implements a configuration interface with plain read-write
 * properties, then fills an instance of it from a configuration object with its variables
 * expanded. GetWrapper emits the class once through the shared dynamic module, keeps it in
 * WrapperType, and makes a new instance on each call. CreateInstance copies each value from the
 * configuration property of the same name and expands strings. Non-string properties take an
 * underscore-prefixed companion instead when one exists, with its expanded text converted to the
 * target type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using CoreService.Utils.Config;

namespace CentralaService.ExtendedConfiguration.Config
{
    public class ConfigWrapperCreator<TConfigInterface, TConfig>
    {
        private readonly TConfig Cfg;
        private readonly DynamicModuleProvider DynamicModuleProvider;
        private readonly ConfigVariablesExpander VariablesExpander;
        private readonly string ClassName;

        private Type WrapperType = null;

        public ConfigWrapperCreator(TConfig cfg, DynamicModuleProvider dynamicModuleProvider,
            ConfigVariablesExpander variablesExpander)
        {
            // CreateInstance reads configuration properties by the interface's property names, so
            // the configuration object has to implement the interface.
            if (!(cfg is TConfigInterface))
                throw new NotSupportedException("Class " + cfg.GetType().Name + " does not inherit from " +
                                                typeof(TConfigInterface).Name);

            Cfg = cfg;
            DynamicModuleProvider = dynamicModuleProvider;
            VariablesExpander = variablesExpander;
            // The emitted type is named after the concrete configuration class, e.g. a class
            // MySection gives MySectionWrapper.
            ClassName = cfg.GetType().Name + "Wrapper";
        }

        public TConfigInterface GetWrapper()
        {
            // The emitted type is reused on later calls, and only the instance is new each time.
            if (WrapperType == null)
            {
                WrapperType = CreateType();
            }

            return CreateInstance();
        }

        private Type CreateType()
        {
            List<PropertyInfo> pInfos = typeof(TConfigInterface).GetProperties().ToList();

            TypeBuilder tb = GetTypeBuilder();

            foreach (PropertyInfo pInfo in pInfos)
            {
                //field
                FieldBuilder fb = tb.DefineField(@"_" + pInfo.Name, pInfo.PropertyType, FieldAttributes.Private);
                PropertyBuilder pb = tb.DefineProperty(pInfo.Name, PropertyAttributes.HasDefault, pInfo.PropertyType,
                    new Type[] { pInfo.PropertyType });

                //getter
                const MethodAttributes accessPublicMethod =
                    MethodAttributes.Public | MethodAttributes.Virtual |
                    MethodAttributes.HideBySig | MethodAttributes.SpecialName;

                // Interface members must be implemented by virtual methods, and the get_/set_
                // names with matching signatures let the runtime map them to the interface's
                // accessors.
                MethodBuilder getMethodBuilder = tb.DefineMethod("get_" + pInfo.Name,
                    accessPublicMethod, pInfo.PropertyType, Type.EmptyTypes);

                ILGenerator getIL = getMethodBuilder.GetILGenerator();
                // The getter loads this, reads the backing field and returns it, and the setter
                // below stores its argument into the same field.
                getIL.Emit(OpCodes.Ldarg_0);
                getIL.Emit(OpCodes.Ldfld, fb);
                getIL.Emit(OpCodes.Ret);

                //setter
                MethodBuilder setMethodBuilder = tb.DefineMethod("set_" + pInfo.Name,
                    accessPublicMethod, null, new Type[] { pInfo.PropertyType });

                ILGenerator setIL = setMethodBuilder.GetILGenerator();
                setIL.Emit(OpCodes.Ldarg_0);
                setIL.Emit(OpCodes.Ldarg_1);
                setIL.Emit(OpCodes.Stfld, fb);
                setIL.Emit(OpCodes.Ret);

                pb.SetGetMethod(getMethodBuilder);
                pb.SetSetMethod(setMethodBuilder);
            }

            // Declaring the interface is what makes the final cast in CreateInstance valid.
            tb.AddInterfaceImplementation(typeof(TConfigInterface));

            return tb.CreateType();
        }

        private TConfigInterface CreateInstance()
        {
            var wrapperInstance = Activator.CreateInstance(WrapperType);
            var wrappedExpandedValues = GetExpandedWrappedValues();

            var cfgPropertyInfos = typeof(TConfig).GetProperties().ToList();
            var pInfos = wrapperInstance.GetType().GetProperties();

            foreach (var pi in pInfos)
            {
                // First throws if the configuration class has no public property with this name.
                var cfgPi = cfgPropertyInfos.First(p => p.Name == pi.Name);
                // Strings are checked before underscore companions, so a string property always
                // takes its own expanded value, and null becomes an empty string before expansion.
                if (pi.PropertyType == typeof(string))
                {
                    var cfgValue = cfgPi.GetValue(Cfg, null) ?? "";
                    pi.SetValue(wrapperInstance, VariablesExpander.Expand(cfgValue.ToString()), null);
                }
                else if (wrappedExpandedValues.ContainsKey(pi.Name))
                {
                    // Companion text is parsed with the invariant culture, e.g. an expanded _Port
                    // of "8080" sets an int Port to 8080.
                    pi.SetValue(wrapperInstance, Convert.ChangeType(wrappedExpandedValues[pi.Name], pi.PropertyType, CultureInfo.InvariantCulture), null);
                }
                else
                {
                    // Anything else is copied unchanged.
                    pi.SetValue(wrapperInstance, cfgPi.GetValue(Cfg, null), null);
                }
            }

            return (TConfigInterface)wrapperInstance;
        }

        /**
         * Collects the properties whose names start with "_" and
         * expands the variables in their values. The result is keyed
         * by the property name without the leading "_", so it can
         * supply the value of the wrapped property of that name.
         **/
        private Dictionary<string, string> GetExpandedWrappedValues()
        {
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            // Non-public and static properties count too, so a hidden companion can feed a public
            // property.
            var properties =
                typeof (TConfig)
                    .GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.NonPublic |
                                   BindingFlags.Static).ToList().Where(p => p.Name.StartsWith("_")).ToList();
            foreach (var property in properties)
            {
                // Only one leading underscore is removed, e.g. "__Port" gives the key "_Port".
                dictionary.Add(property.Name.Substring(1),
                    VariablesExpander.Expand(property.GetValue(Cfg, null).ToString()));
            }
            return dictionary;
        }

        private TypeBuilder GetTypeBuilder()
        {
            return DynamicModuleProvider.GetDynamicModule()
                .DefineType(ClassName, TypeAttributes.Public);
        }
    }
}
