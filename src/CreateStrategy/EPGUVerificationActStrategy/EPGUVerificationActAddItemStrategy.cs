/*
 * Creates EPGUVerificationAct items through the platform add strategy and attaches a car to each
 * one. The base CreateItem runs first. The act is rejected if the incoming item has no
 * EPGURegistrationCar. Otherwise the car on the result is replaced by one loaded through the
 * injected IEPGUVerificationActBLL, using only the incoming car's Id.
 */
using IS.DaldeNia.BLL.EPGU.CreateParam;
using IS.DaldeNia.BLL.EPGU.Interface;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Attraction.Interface;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.DAL.Registration.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.GetItemStrategy;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common.Exeption;
using System;

namespace IS.DaldeNia.BLL.EPGU.CreateStrategy.EPGUVerificationActStrategy
{
  public class EPGUVerificationActAddItemStrategy : AddItemStrategy<EPGUVerificationAct>
  {
    protected IEPGUVerificationActBLL epguVerificationActBLL;


    public EPGUVerificationActAddItemStrategy(IAbstractDAO<EPGUVerificationAct> dao, UnitOfWorkBase uow, IEPGUVerificationActBLL epguVerificationActBLL)
      : base(dao, uow)
    {
      this.epguVerificationActBLL = epguVerificationActBLL;
    }

    /// <summary>
    /// base.CreateItem runs before the car check, so its work is already done when the exception
    /// below is thrown.
    /// </summary>
    protected override EPGUVerificationAct CreateItem(EPGUVerificationAct item)
    {
      EPGUVerificationAct ret = base.CreateItem(item);
      if (item.EPGURegistrationCar == null)
      {
        throw new Exception("Не указано транспортное средство.");
      }
      // Only the Id of the incoming car is read. Its other fields are discarded in favour of the
      // loaded car.
      ret.EPGURegistrationCar = epguVerificationActBLL.GetCarById(item.EPGURegistrationCar.Id);


      return ret;


    }
  }
}
