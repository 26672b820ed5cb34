using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Акт проверки транспортного средства из заявления ЕПГУ.
    /// </summary>
    public class EPGUVerificationAct : DomainObject
    {
        public long EPGURegistrationCar_Id { get; set; }

        /// <summary>
        /// Транспортное средство заявления.
        /// </summary>
        public EPGURegistrationCar EPGURegistrationCar { get; set; }
    }
}
