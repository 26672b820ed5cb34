using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Техника заявления ЕПГУ на регистрацию.
    /// </summary>
    public class EPGURegistrationCar : DomainObject
    {
        public long EPGUCarRegistrationStatement_Id { get; set; }
        public EPGUCarRegistrationStatement EPGUCarRegistrationStatement { get; set; }

        /// <summary>
        /// Id регистрационной операции (CarOperation или CarDeregistrationOperation), выполненной по технике.
        /// </summary>
        public long? Operation_Id { get; set; }

        public string CarName { get; set; }
        public string Mark { get; set; }
        public string Grz { get; set; }
    }
}
