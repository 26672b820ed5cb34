namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// Заявление ЕПГУ на выдачу удостоверения тракториста-машиниста.
    /// </summary>
    public class EPGUCertificateIssueStatement : EPGUPersonStatement
    {
        public string PhysicalPhone { get; set; }
        /// <summary>
        /// Id запроса СМЭВ о проверке лишения права управления.
        /// </summary>
        public long? DeprivationCheckResponse_Id { get; set; }
        /// <summary>
        /// Результат проверки лишения права управления.
        /// </summary>
        public string DeprivationCheckResult { get; set; }
        /// <summary>
        /// Состояние проверки лишения: 1 - запрос в обработке, 2 - лишений нет, 3 - лишение или ошибка.
        /// </summary>
        public byte? DeprivationCheckStatus { get; set; }
    }
}
