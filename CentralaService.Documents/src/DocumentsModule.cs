namespace CentralaService.Documents
{
    using Autofac;
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using CentralaService.Documents.Contract.Config;

    /// <summary>
    /// Class representing DocumentsModule.
    /// </summary>
    /// <seealso cref="Autofac.Module" />
    internal class DocumentsModule : Module
    {
        #region Protected Methods

        /// <summary>
        /// Override to add registrations to the container.
        /// </summary>
        /// <remarks>
        /// Note that the ContainerBuilder parameter is unique to this module.
        /// </remarks>
        /// <param name="builder">The builder through which components can be
        /// registered.</param>
        protected override void Load(ContainerBuilder builder)
        {
            // The delegate runs on first resolve, not at Load; SingleInstance makes every later
            // resolve share that one deserialized DocumentsConfig.
            builder.Register(c =>
            {
                string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"config\Documents.xml");

                // Fail with the full path so a missing config file is reported clearly instead of
                // as a FileStream error.
                if (!File.Exists(path))
                    throw new InvalidOperationException($"Missing file: {path}");

                var serializer = new XmlSerializer(typeof(DocumentsConfig));
                // Read-only access lets the file be opened while other processes hold it open for
                // reading.
                using (var reader = new FileStream(path, FileMode.Open, FileAccess.Read))
                using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    // Any malformed XML or DTD content throws here, so the first resolve fails and
                    // no instance is cached.
                    return (DocumentsConfig)serializer.Deserialize(xmlReader);
                }
            })
            .SingleInstance();
        }

        #endregion Protected Methods
    }
}
