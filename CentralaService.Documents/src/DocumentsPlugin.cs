namespace CentralaService.Documents
{
    using Autofac;
    using System.Collections.Generic;
    using Midetia.Server.Plugins;

    /// <summary>
    /// Class representing DocumentsPlugin.
    /// </summary>
    /// <seealso cref="Midetia.Server.Plugins.IPlugin" />
    public class DocumentsPlugin : IPlugin
    {
        #region Public Methods

        /// <summary>
        /// Called when [activate].
        /// </summary>
        /// <param name="scope">The scope.</param>
        public void Activate(ILifetimeScope scope)
        {
        }

        /// <summary>
        /// Called when [deactivate].
        /// </summary>
        /// <param name="scope">The scope.</param>
        public void Deactivate(ILifetimeScope scope)
        {
        }

        /// <summary>
        /// Gets the autofac modules.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Module> GetAutofacModules()
        {
            // The host gets its registrations only through this iterator, so DocumentsConfig
            // exists only once the host loads this module.
            yield return new DocumentsModule();
        }

        /// <summary>
        /// Determines whether this instance can activate.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance can activate; otherwise, <c>false</c>.
        /// </returns>
        public bool CanActivate()
        {
            // Always activatable; a missing config surfaces only when DocumentsConfig is first
            // resolved, not here.
            return true;
        }

        #endregion Public Methods
    }
}
