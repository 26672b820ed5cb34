namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ с его текущим статусом.
    /// </summary>
    public interface IEPGUStatementView
    {
        long? StatusCode { get; }

        string StatusName { get; }

        bool? NotFromPortal { get; }
    }
}
