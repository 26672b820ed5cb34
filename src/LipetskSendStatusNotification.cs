/*
 * Status notifier that sends an SMS about a statement status when the statement has a phone
 * number. It opens its own unit of work, loads the statement view by the status's Object_Id, used
 * as the portal id, and copies the date, phone, MFC flag, status code and number into a DTO for
 * SMEVAgent. Without a phone it sends nothing and returns true.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.SMEV;

namespace IS.DaldeNia.BLL.EPGU
{
    public class LipetskSendStatusNotification : BaseSendStatusNotification
    {
        public override bool SendStatusNotification(EPGUStatementStatus status)
        {
            using ( var uow = new UnitOfWork(false) )
            {
                var smevAgent = new SMEVAgent();
                var info = new EPGUStatementStatusForSMSDTO
                {                    
                    Id = status.Id,
                };                
                var statementData = new EPGUStatementViewDAO(uow).GetByPguId(status.Object_Id);
                info.StatementDate = statementData.StatementDate;
                info.StatementNumber = status.Object_Id;
                info.PhoneForSMS = statementData.PhoneForSMS;
                info.IsFromMfc = statementData.MFCCorrect;
                info.StatusTypeId = status.StatusCode;
                if ( !string.IsNullOrEmpty(statementData.PhoneForSMS) )
                {
                    return smevAgent.SendSMSStatusMessage(info);                    
                }
                return true;
            }
        }
    }
}
