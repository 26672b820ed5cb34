/*
 * Records the date and time of the last prevention notice sent to an applicant. The DAO is created
 * once in the constructor on the shared unit of work and reused for every call.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    #region PreventionNoticeBLL
    public class PreventionNoticeBLL : BaseBLL<PreventionNotice>
    {
        protected IPreventionNoticeDAO preventionNoticeDAO;
        public PreventionNoticeBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {
            preventionNoticeDAO = new PreventionNoticeDAO(uow);
        }
        /// <summary>
        /// Добавление или обновление даты и времени рассылки
        /// </summary>
        /// <param name="person_Id">Заявитель</param>
        public void AddOrUpdateLastNoticeDatetime(long person_Id)
        {
            // The DAO decides whether to insert a new record or update the existing one for this
            // applicant.
            preventionNoticeDAO.AddOrUpdateLastNoticeDatetime(person_Id);
        }
    }
    #endregion PreventionNoticeBLL
    
}
