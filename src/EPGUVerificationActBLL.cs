/*
 * Provides create, read, update and delete for verification acts over the shared unit of work,
 * plus two lookups: a vehicle registration application by its id and an act by that application's
 * id. Both DAOs are created on first use through the properties and cached in the protected
 * fields. Creating an act goes through a custom add-item strategy and a custom factory that
 * prepares the new item with the current inspector and inspectorate.
 */
using System.Collections.Generic;
using IS.DaldeNia.BLL.EPGU.CreateStrategy.EPGUVerificationActStrategy;
using IS.DaldeNia.BLL.EPGU.Interface;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    #region EPGUVerificationActBLL
    public class EPGUVerificationActBLL : AbstractCRUDBLL<EPGUVerificationAct>, IEPGUVerificationActBLL
    {
        #region DAO
        protected IAbstractDAO<EPGUVerificationAct> epguVerificationActDAO;
        protected IAbstractDAO<EPGURegistrationCar> epguRegistrationCarDAO;
        #endregion DAO

        #region Свойства
        /// <summary>
        /// The first read calls GetCRUDDAO and caches the result in the field, so later reads reuse
        /// the same DAO instance.
        /// </summary>
        protected virtual IAbstractDAO<EPGUVerificationAct> EPGUVerificationActDAO =>
            epguVerificationActDAO ?? (epguVerificationActDAO = GetCRUDDAO());
        /// <summary>
        /// This DAO is built directly on the unit of work rather than taken from the DAO factory
        /// used for the act DAO.
        /// </summary>
        protected virtual IAbstractDAO<EPGURegistrationCar> EPGURegistrationCarDAO =>
            epguRegistrationCarDAO ?? (epguRegistrationCarDAO = new EPGURegistrationCarDAO(uow));
        #endregion Свойства
        public EPGUVerificationActBLL(List<UserRights> userRights, UnitOfWorkBase uow) : base(userRights, uow)
        {
            // Runs in the constructor, so every instance saves a new act through the add-item
            // strategy registered for Create.
            GetItemStrategyFactory().ReplaceStrategy(ExecuteType.Create, new EPGUVerificationActAddItemStrategy(EPGUVerificationActDAO, uow, this));
        }
        public override IAbstractDAO<EPGUVerificationAct> GetCRUDDAO()
        {
            return GetDAOFactory().GetDAO<EPGUVerificationActDAO, IAbstractDAO<EPGUVerificationAct>>();
        }
        protected override IGetItemForCreateStrategyFactory<EPGUVerificationAct> GetCreateItemStrategyFactory(ICreateParam param)
        {
            // The current user's inspector and inspectorate are handed to the factory together
            // with the create parameters.
            return new EPGUVerificationActGetItemForCreateStrategyFactory(uow, param, CurrentUserInspector, CurrentUserInspectorate);
        }
        /// <summary>
        /// Метод для получения данных по заявке на заключение ТО 
        /// </summary>
        public EPGURegistrationCar GetCarById(long carId)
        {
            // The property is typed as the generic DAO interface, so a cast is needed to reach
            // GetById; an overriding property that returns a DAO without this interface causes an
            // InvalidCastException here.
            return ((IEPGURegistrationCarDAO)EPGURegistrationCarDAO).GetById(carId);
        }
        public EPGUVerificationAct GetByCarId(long carId)
        {
            return ((IEPGUVerificationActDAO)EPGUVerificationActDAO).GetByCarId(carId);
        }
    }
    #endregion EPGUVerificationActBLL
}
