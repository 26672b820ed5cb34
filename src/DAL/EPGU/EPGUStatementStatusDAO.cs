using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUStatementStatusDAO : AbstractDAO<EPGUStatementStatus>, IEPGUStatementStatusDAO
    {
        public EPGUStatementStatusDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Меняет дату статуса заявления. Возвращает null или сообщение, почему дата не изменена.
        /// </summary>
        public string ChangeDate(string pguId, long statusId, DateTime newDate)
        {
            var status = Set.FirstOrDefault(x => x.Id == statusId && x.Object_Id == pguId);
            if (status == null)
            {
                return "Статус не найден.";
            }
            status.StatusChangeDate = newDate;
            uow.SaveChanges();
            return null;
        }

        /// <summary>
        /// Удаляет статус заявления. Возвращает null или сообщение, почему статус не удалён.
        /// </summary>
        public string DeleteStatus(string pguId, long statusId)
        {
            var status = Set.FirstOrDefault(x => x.Id == statusId && x.Object_Id == pguId);
            if (status == null)
            {
                return "Статус не найден.";
            }
            Set.Remove(status);
            uow.SaveChanges();
            return null;
        }
    }
}
