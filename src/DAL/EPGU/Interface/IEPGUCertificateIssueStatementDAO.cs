using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.EPGU.Interface
{
    public interface IEPGUCertificateIssueStatementDAO : IEPGUStatementDAO<EPGUCertificateIssueStatement>
    {
        /// <summary>
        /// Записывает в заявление результат проверки лишения права управления.
        /// </summary>
        void AddResultDeprivation(string pguId, long responseId, string message, byte statusId);

        /// <summary>
        /// Записывает в заявление ошибку проверки лишения права управления (полный текст ответа).
        /// </summary>
        void AddErrorResultDeprivation(string pguId, long responseId, string resultText, byte statusId);
    }
}
