/*
 * Holds the vehicle identifier needed to create an EPGUVerificationAct, adding it to the
 * platform's base CreateParam type.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;

namespace IS.DaldeNia.BLL.EPGU.CreateParam
{
    public class EPGUVerificationActCreateParam : Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface.CreateParam
    {
        #region Public properties

        /// <summary>
        /// Идентификатор ТС
        /// </summary>
        public long Car_Id { get; set; }

        #endregion
    }
}
