/*
 * Creates DAOs by reflection, passing the factory's unit of work to their constructor.
 */
using System;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.Platform.Core.Services
{
    /// <summary>
    /// Builds DAOs on one unit of work.
    /// </summary>
    public class DAOFactory
    {
        private readonly UnitOfWorkBase uow;

        public DAOFactory(UnitOfWorkBase uow)
        {
            this.uow = uow;
        }

        public TInterface GetDAO<TDAO, TInterface>() where TDAO : TInterface
        {
            // TDAO must be a concrete class with a constructor that takes the unit of work, or
            // Activator throws.
            return (TInterface)Activator.CreateInstance(typeof(TDAO), uow);
        }

        public TDAO GetDAO<TDAO>()
        {
            return GetDAO<TDAO, TDAO>();
        }
    }
}
