/*
 * Builds a default EPGUVerificationAct from the create parameters and fills in its car by id. The
 * car is read through the unit of work's DAO factory, using the Car_Id on an
 * EPGUVerificationActCreateParam.
 */
using IS.DaldeNia.BLL.EPGU.CreateParam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Attraction;
using IS.DaldeNia.DAL.Attraction.Interface;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.DAL.Registration;
using IS.DaldeNia.DAL.Registration.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Strategies;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common.Exeption;
using System;

namespace IS.DaldeNia.BLL.EPGU.CreateStrategy.EPGUVerificationActStrategy
{
  public class EPGUVerificationActGetItemStrategy : DefaultItemStrategy<EPGUVerificationAct>
  {
    public EPGUVerificationActGetItemStrategy(UnitOfWorkBase uow, ICreateParam createParam)
      : base(uow, createParam) { }
    public override EPGUVerificationAct Get()
    {
      // The type check comes before base.Get, so a wrong parameter type fails without building any
      // item. The cast on the car lookup below relies on this check.
      if (!(createParam is EPGUVerificationActCreateParam))
        throw new Exception("Параметры не являются EPGUVerificationActCreateParam.");
      EPGUVerificationAct retObj = base.Get();
      // The car is read through the unit of work's own DAO, so it comes from the same unit of work
      // as the rest of the item.
      retObj.EPGURegistrationCar = this.GetDAOFactory().GetDAO<EPGURegistrationCarDAO, IEPGURegistrationCarDAO>().GetById(((EPGUVerificationActCreateParam)createParam).Car_Id);
      return retObj;
    }

  }
}
