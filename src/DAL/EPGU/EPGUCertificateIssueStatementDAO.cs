/*
 * Records a deprivation check result on a certificate issue statement. Both public methods pass
 * their arguments to one private step. That step finds the statement by PguId, sets the response
 * Id, result text and status, and saves.
 */
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUCertificateIssueStatementDAO : EPGUStatementDAO<EPGUCertificateIssueStatement>, IEPGUCertificateIssueStatementDAO
    {
        public EPGUCertificateIssueStatementDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        public void AddResultDeprivation(string pguId, long responseId, string message, byte statusId)
        {
            SetDeprivation(pguId, responseId, message, statusId);
        }

        public void AddErrorResultDeprivation(string pguId, long responseId, string resultText, byte statusId)
        {
            SetDeprivation(pguId, responseId, resultText, statusId);
        }

        /// <summary>
        /// Записывает результат проверки в заявление и сохраняет его.
        /// </summary>
        private void SetDeprivation(string pguId, long responseId, string result, byte statusId)
        {
            // First throws if no statement has this PguId.
            var statement = Set.First(x => x.PguId == pguId);
            statement.DeprivationCheckResponse_Id = responseId;
            statement.DeprivationCheckResult = result;
            statement.DeprivationCheckStatus = statusId;
            // Saving here commits everything pending in the shared unit of work, not only this
            // statement.
            uow.SaveChanges();
        }
    }
}
