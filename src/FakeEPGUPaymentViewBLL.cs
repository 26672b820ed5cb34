using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    #region FakeEPGUPaymentViewBLL
    /// <summary>
    /// Service over portal payment records used to enforce that a state payment is tied to only one
    /// application.
    /// </summary>
    public class FakeEPGUPaymentViewBLL : BaseBLL<EPGUPaymentView>
    {
        public FakeEPGUPaymentViewBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        { }
        /// <summary>
        /// Проверка привязки ГИС ГМП платежа к ЕПГУ платежу
        /// Проверка доступна при установке связи между документами.
        /// Таким образом можно установить только одну связь между ГИС ГМП платежом и ЕПГУ платежом по заявлению
        /// </summary>
        /// <param name="gisGmpPaymentId">Id платежа ГИС ГМП</param>
        /// <param name="pguid">ID заявления</param>
        public void CheckGISGMPPaymentByEPGUPayment(long? gisGmpPaymentId, string pguid)
        {
            // No payment id means nothing to bind, so the check passes.
            if (!gisGmpPaymentId.HasValue)
                return;
            List<EPGUPaymentView> list = new EPGUPaymentViewDAO(uow).GetByGISGMPPaymentId(gisGmpPaymentId.Value);
            // One existing link to the same application is allowed, so re-saving it passes; any
            // link to another application, or more than one link, throws.
            if (list.Count > 1 || (list.Count == 1 && list.First().PguId != pguid))
                throw new Exception($"Невозможно привязать платеж ГИС ГМП, так как он уже привязан к заявлению {list.First().PguId}");
        }
        /// <summary>
        /// Returns only portal payments of the application that already have a matched state
        /// payment; an application without such payments gives an empty list.
        /// </summary>
        public List<EPGUPaymentView> GetEPGUPaymentWithGISGMPPaymentByPguId(string pguid)
        {
            return new EPGUPaymentViewDAO(uow).GetByPguId(pguid).Where(x => x.GISGMPPayment_Id.HasValue).ToList();
        }
    }
    #endregion FakeEPGUPaymentViewBLL
}
