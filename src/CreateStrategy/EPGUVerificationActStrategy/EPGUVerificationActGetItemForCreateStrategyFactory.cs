/*
 * Plugs a strategy for EPGUVerificationAct into the platform's generic create-item factory. The
 * constructor hands the unit of work, creation parameter, inspector and inspectorate to the base
 * class. This subclass only chooses which get-item strategy the base factory uses.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU.CreateStrategy.EPGUVerificationActStrategy
{
    public class EPGUVerificationActGetItemForCreateStrategyFactory : Platform.BLL.CreateItemStrategy.GetItemForCreateStrategyFactory<EPGUVerificationAct>
    {
        #region Constructors
        public EPGUVerificationActGetItemForCreateStrategyFactory(UnitOfWorkBase uow, ICreateParam param, Inspector inspector, Inspectorate inspectorate)
            : base(uow, param, inspector, inspectorate)
        {

        }
        #endregion

        #region Methods

        protected override IGetItemForCreateStrategy<Core.Data.EPGUVerificationAct> GetStrategy()
        {
            // Only uow and param reach the strategy; inspector and inspectorate are not passed on
            // here.
            return new EPGUVerificationActGetItemStrategy(uow, param);
        }

        #endregion
    }
}
