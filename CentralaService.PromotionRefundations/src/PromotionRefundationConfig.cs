using CommonService.PromotionRefundations.Contract;
using CoreService.Database.Contract.Setup;

namespace CentralaService.PromotionRefundations
{
    internal class PromotionRefundationConfig : IPromotionRefundRestAddress, IPromotionRefundationConfig
    {
        private readonly ISetup _setup;

        public PromotionRefundationConfig(ISetup setup)
        {
            _setup = setup;
        }

        public string Address => Key["Url"].GetRequiredString();

        public string Cron => Key["Cron"].GetRequiredString();

        public int DegreeOfParallelism => Key["Liczba wątków importera"].GetVal<int>();

        /// <summary>
        /// All three settings are looked up under this node on every access. Values come through the
        /// process-wide setup cache, so a value changed in the database after its first read is seen
        /// only if it was saved through ISetup.
        /// </summary>
        private ISetupKey Key => _setup.GetRoot()["Parametry usługi"]["Perspectiv"]["Refundacja promocji"];
    }
}
