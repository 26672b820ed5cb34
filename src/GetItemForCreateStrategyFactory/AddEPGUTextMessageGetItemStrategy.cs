/*
 * Adds EPGUTextMessage items through the platform add strategy and stamps each created item with
 * fixed send flags.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.SMEV;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Interface;
using IS.DaldeNia.Platform.BLL.GetItemStrategy;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU.GetItemForCreateStrategyFactory
{
  public class AddEPGUTextMessageGetItemStrategy : AddItemStrategy<EPGUTextMessage>
  {
    public AddEPGUTextMessageGetItemStrategy(IAbstractDAO<EPGUTextMessage> dao, UnitOfWorkBase uow)
      : base(dao, uow)
    {
    }

    protected override EPGUTextMessage CreateItem(EPGUTextMessage item)
    {
      // The flags are set after base.CreateItem returns, so they override whatever values the base
      // produced.
      EPGUTextMessage retItem = base.CreateItem(item);
      // The item that is saved (retItem) becomes an outgoing message with status SENT.
      retItem.SendStatus = "SENT";
      retItem.IsOutMessage = true;
      return retItem;
    }
  }
}
