using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts.EPGU;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.BLL.Infrastructure.Enum;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Задача проверки возможности ответа статуса заявления из ЛК(ЕПГУ) на столо
    /// </summary>
    public abstract class BaseCheckBeforeAttachOperation
    {
        /// <summary>
        /// Определят подходит ли статус услуги для создания операции 271 
        /// (в просмотре ЛК, отправка соседние статусы)
        /// </summary>
        /// <param name="type"> тип заявления </param>
        /// <returns> True - подходит, False - Не подходит </returns>
        public abstract bool IsStatusCorrectForAttach(EPGUStatementStatusType type);

        /// <summary>
        /// Определяет подходит ли заявление для создания операции 271
        /// </summary>
        /// <param name="view"> заявления </param>
        /// <returns> True - подходит, False - не подходит </returns>
        public abstract string IsStatementCorrectForAttach(EPGUStatementView view);
    }

    /// <summary>
    /// Фабрика получения объекта проверки возможности ответа на статус из ЛК (ЕПГУ)
    /// </summary>
    public class CheckBeforeAttachOperationFactory
    {
        /// <summary>
        /// 50 selects the Moscow region check, 77 the Moscow check, every other code the default.
        /// </summary>
        private byte _region;
        private CheckBeforeAttachOperationFactory()
        {

        }

        public CheckBeforeAttachOperationFactory(byte regionCode)
        {
            _region = regionCode;
        }

        /// <summary>
        /// Функция получения объекта проверки возможности ответа на статус из ЛК (ЕПГУ)
        /// </summary>
        /// <returns> Возвращает объект класса <see cref="BaseCheckBeforeAttachOperation"/> </returns>
        public BaseCheckBeforeAttachOperation GetAllowAttach()
        {
            try
            {
                switch (_region)
                {
                    case 50:
                        return new MoscowRegionCheckBeforeAttachOperation();
                    case 77:
                        return new MoscowCheckBeforeAttachOperation();
                    default:
                        return new DefaultCheckBeforeAttachOperation();
                }
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка получения настроек для проверки возможности связывания с операцией. "
                    + Environment.NewLine + Platform.Common.ExceptionHelper.GetFullMessage(e));
            }
        }
    }

    /// <summary>
    /// Проверка возможности ответа на статус из ЛК (ЕПГУ) по умолчанию
    /// </summary>
    public class DefaultCheckBeforeAttachOperation : BaseCheckBeforeAttachOperation
    {
        public DefaultCheckBeforeAttachOperation()
        { }

        public override bool IsStatusCorrectForAttach(EPGUStatementStatusType type)
        {
            // A null type never fits. The completeness check runs on a new unit of work with the
            // current user's rights.
            if (type == null || !new EPGUStatementViewBLL(Platform.DAL.Common.Current.UserRights, new DAL.Common.UnitOfWork(false)).CheckCompleteStatus(type.Id, type.Name)) return false;
            return true;
        }

        /// <summary>
        /// Returns null when linking is allowed, otherwise the message to show.
        /// </summary>
        public override string IsStatementCorrectForAttach(EPGUStatementView view)
        {
            // Group 2 may be linked again even when it already has an operation; other groups get
            // the message.
            if (view.ServiceGroup != 2 
                && view.HasOperation==true) // 2- проверка ТС 
                return "Операция по данному заявлению была создана ранее.";
            return null;
        }
    }

    /// <summary>
    /// Проверка возможности ответа на статус из ЛК (ЕПГУ) для Москвы
    /// </summary>
    public class MoscowCheckBeforeAttachOperation : BaseCheckBeforeAttachOperation
    {
        public MoscowCheckBeforeAttachOperation()
        { }

        public override bool IsStatusCorrectForAttach(EPGUStatementStatusType type)
        {
            return true;
        }

        public override string IsStatementCorrectForAttach(EPGUStatementView view)
        {
            // In Moscow groups 1 and 2 may be linked again; other groups are refused once an
            // operation exists.
            if (view.ServiceGroup != 2 && view.ServiceGroup != 1 //2- проверка ТС, 1 - регистрация
                && view.HasOperation == true)
                return "Операция по данному заявлению была создана ранее.";
            return null;
        }
    }
    /// <summary>
    /// Проверка возможности ответа на статус из ЛК (ЕПГУ) для Московской области
    /// </summary>
    public class MoscowRegionCheckBeforeAttachOperation : BaseCheckBeforeAttachOperation
    {
        public MoscowRegionCheckBeforeAttachOperation()
        { }

        /// <summary>
        /// The Moscow region accepts any status type, including null.
        /// </summary>
        public override bool IsStatusCorrectForAttach(EPGUStatementStatusType type)
        {
            return true;
        }

        public override string IsStatementCorrectForAttach(EPGUStatementView view)
        {
            // Same rule as the default: only group 2 may be linked again after an operation
            // exists.
            if (view.ServiceGroup != 2 
                && view.HasOperation == true) // 2- проверка ТС 
                return "Операция по данному заявлению была создана ранее.";
            return null;
        }
    }
}
