namespace Core.Entities.Model.Configuracion
{
    using System;
    using System.IO;

    /// <summary>
    /// Settings of the calling program, shared by every DA class.
    /// </summary>
    public static class AppCore
    {
        /// <summary>
        /// The settings file that UnitOfWork reads the connections from.
        /// </summary>
        public static string MyConfigurationFile { get; set; } = Path.Combine(AppContext.BaseDirectory, "Configuracion.json");

        /// <summary>
        /// The folder of the external database file.
        /// </summary>
        public static string ExternalDB { get; set; } = AppContext.BaseDirectory;

        /// <summary>
        /// Id of the calling system, sent as Sist_Id.
        /// </summary>
        public static int Sistema { get; set; }
    }
}
