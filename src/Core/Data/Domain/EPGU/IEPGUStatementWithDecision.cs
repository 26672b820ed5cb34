namespace IS.DaldeNia.Core.Data.Domain.EPGU
{
    /// <summary>
    /// Заявление ЕПГУ, по которому печатаются решения (фотокопии EPGUPhotocopy).
    /// </summary>
    public interface IEPGUStatementWithDecision : IEPGUStatement
    {
        /// <summary>
        /// Id фотокопии положительного решения.
        /// </summary>
        long? PositiveDecision_Id { get; set; }

        /// <summary>
        /// Id фотокопии решения об отказе.
        /// </summary>
        long? NegativeDecision_Id { get; set; }
    }
}
