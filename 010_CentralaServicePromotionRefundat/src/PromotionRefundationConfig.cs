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
        /// All three settings are read from this node on every access, so a changed value is picked
        /// up the next time a property is read.
        /// </summary>
        private ISetupKey Key => _setup.GetRoot()["Parametry usługi"]["Perspectiv"]["Refundacja promocji"];
    }
}
