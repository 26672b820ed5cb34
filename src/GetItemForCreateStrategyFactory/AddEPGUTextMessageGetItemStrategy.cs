using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.SMEV;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.CreateParamTypes.Interface;
using IS.DaldeNia.Platform.BLL.CreateItemStrategy.Interface;
using IS.DaldeNia.Platform.BLL.GetItemStrategy;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU.GetItemForCreateStrategyFactory
{
  /// <summary>
  /// Adds the outgoing portal text message type to the create flow.
  /// </summary>
  public class AddEPGUTextMessageGetItemStrategy : AddItemStrategy<EPGUTextMessage>
  {
    public AddEPGUTextMessageGetItemStrategy(IAbstractDAO<EPGUTextMessage> dao, UnitOfWorkBase uow)
      : base(dao, uow)
    {
    }

    protected override EPGUTextMessage CreateItem(EPGUTextMessage item)
    {
      EPGUTextMessage retItem = base.CreateItem(item);
      // The status and direction are set on the incoming item after base.CreateItem has built
      // retItem.
      item.SendStatus = "SENT";
      item.IsOutMessage = true;
      return retItem;
    }
  }
}
