/*
 * Creates one run-only dynamic assembly and module in the current application domain and hands out
 * that same module, so every wrapper type emitted through one provider lives in it.
 */
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;

namespace CentralaService.ExtendedConfiguration.Config
{
    public class DynamicModuleProvider
    {
        private readonly ModuleBuilder Module;

        public DynamicModuleProvider()
        {
            var assemblyName = new AssemblyName
            {
                Name = "ConfigWrapperDynamicAssembly"
            };

            var assemblyBuilder = Thread.GetDomain().DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.Run);
            Module = assemblyBuilder.DefineDynamicModule("ConfigWrapperDynamicModule");
        }

        public ModuleBuilder GetDynamicModule()
        {
            return Module;
        }
    }
}
