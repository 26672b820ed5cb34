namespace IS.DaldeNia.Core.Data.Domain.EPGU
{
    /// <summary>
    /// Заявление ЕПГУ с данными заявителя, статусы которого отправляются в его личный кабинет.
    /// </summary>
    public interface IEPGUStatementWithPerson : IEPGUStatement
    {
        /// <summary>
        /// Код услуги ЕПГУ.
        /// </summary>
        string ServiceCode { get; set; }
    }
}
