using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.DAL.EPGU
{
    public class EPGUPaymentViewDAO : AbstractDAO<EPGUPaymentView>
    {
        public EPGUPaymentViewDAO(UnitOfWorkBase uow) : base(uow)
        {
        }

        /// <summary>
        /// Платежи ЕПГУ, к которым привязан платёж ГИС ГМП.
        /// </summary>
        public List<EPGUPaymentView> GetByGISGMPPaymentId(long gisGmpPaymentId)
        {
            return Set.Where(x => x.GISGMPPayment_Id == gisGmpPaymentId).ToList();
        }

        /// <summary>
        /// Платежи ЕПГУ по заявлению.
        /// </summary>
        public List<EPGUPaymentView> GetByPguId(string pguId)
        {
            return Set.Where(x => x.PguId == pguId).ToList();
        }
    }
}
