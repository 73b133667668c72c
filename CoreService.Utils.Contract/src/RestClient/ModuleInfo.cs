/*
 * Names a calling module by application and module. The constructor is private, so the only
 * instances are the static fields of the nested CS and Core classes.
 */
namespace CoreService.Utils.Contract.RestClient
{
    /// <summary>
    /// The module that calls an outside REST service: owning application and module name.
    /// </summary>
    public sealed class ModuleInfo
    {
        private ModuleInfo(string application, string module)
        {
            Application = application;
            Module = module;
        }

        public string Application { get; }
        public string Module { get; }

        public override string ToString()
        {
            // Joins the two names with a dot, for example "CS.DocumentsService", which
            // ParserContext prints.
            return $"{Application}.{Module}";
        }

        public static class CS
        {
            public static readonly ModuleInfo DocumentsService = new ModuleInfo("CS", "DocumentsService");
        }

        public static class Core
        {
            public static readonly ModuleInfo PromotionRefundation = new ModuleInfo("Core", "PromotionRefundation");
        }
    }
}
