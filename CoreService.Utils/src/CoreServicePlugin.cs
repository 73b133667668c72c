/*
 * Plugin that, on activation, switches FluentValidation to plain property names and initialises
 * the static variable expander from the container scope. It also supplies CoreServiceModule for
 * the container build. It can always activate, and deactivation does nothing.
 */
using System.Collections.Generic;
using Autofac;
using CoreService.Utils.Config;
using Midetia.Server.Plugins;
using FluentValidation;

namespace CoreService.Utils
{
    public class CoreServicePlugin : IPlugin
    {
        public void Activate(ILifetimeScope scope)
        {
            SetFluentValidationDisplayNameResolverWithoutSpaces();
            StaticVariableExpander.Init(scope);
        }

        public void Deactivate(ILifetimeScope scope)
        {
        }

        public IEnumerable<Module> GetAutofacModules()
        {
            yield return new CoreServiceModule();
        }

        public bool CanActivate()
        {
            return true;
        }

        private static void SetFluentValidationDisplayNameResolverWithoutSpaces()
        {
            // Validation messages then show the raw property name, such as FirstName, instead of
            // the split form First Name.
            ValidatorOptions.DisplayNameResolver = ValidatorOptions.PropertyNameResolver;
        }
    }
}
