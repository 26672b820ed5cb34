/*
 * Decides, per region code, whether a new status may be created for an EPGU statement, returning
 * false with a message when it may not. A caller builds CheckCanCreateStatusFactory with the
 * region code, calls GetCheck to get a checker, then calls CanCreateStatus with the new status
 * type id and the statement's PguId. The default checker allows every status. The region 77
 * checker reads the statement view, a region option and the status type in one unit of work and
 * blocks only one specific transition.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts.EPGU;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Задача для проверки возможности создания статуса операции
    /// </summary>
    public abstract class BaseCheckCanCreateStatus
    {
        /// <summary>
        /// переопределяемый метод проверки на условия региона
        /// </summary>
        /// <param name="newTypeId"> id нового статуса</param>
        /// <param name="pguId"> идентификатор заявления ЕПГУ</param>
        /// <param name="message"> сообщение об ошибке</param>
        /// <returns>True = можно создать статус, False - нельзя</returns>
        public abstract bool CanCreateStatus(long newTypeId, string pguId, out string message);
    }

    /// <summary>
    /// Спец-объект для создания объекта проверки условий создания создания статуса
    /// </summary>
    public class CheckCanCreateStatusFactory
    {
        private byte _region;
        /// <summary>
        /// The parameterless constructor is private, so a factory can only be made with a region
        /// code.
        /// </summary>
        private CheckCanCreateStatusFactory()
        {

        }

        public CheckCanCreateStatusFactory(byte regionCode)
        {
            _region = regionCode;
        }

        /// <summary>
        /// Only code 77 gets its own checker; any other value, including 0, gets the default one.
        /// Any exception while building a checker is rethrown with a message followed by the full
        /// text of the original.
        /// </summary>
        public BaseCheckCanCreateStatus GetCheck()
        {
            try
            {
                switch (_region)
                {
                    case 77:
                        return new MoscowCheckCanCreateStatus();
                    default:
                        return new DefaultCheckCanCreateStatus();
                }
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка получения настроек для проверки создания статуса. "
                    + Environment.NewLine + ExceptionHelper.GetFullMessage(e));
            }
        }
    }

    /// <summary>
    /// Условие для регионов по умолчанию
    /// </summary>
    public class DefaultCheckCanCreateStatus : BaseCheckCanCreateStatus
    {
        public DefaultCheckCanCreateStatus()
        {
        }
        
        /// <summary>
        /// Allows any input: the message is set to null and true is returned.
        /// </summary>
        public override bool CanCreateStatus(long newTypeId, string pguId, out string message)
        {
            message = null;
            return true;
        }
    }

    /// <summary>
    /// Условие для регионов Москвы
    /// </summary>
    public class MoscowCheckCanCreateStatus : BaseCheckCanCreateStatus
    {
        public MoscowCheckCanCreateStatus()
        {
        }

        /// <summary>
        /// Blocks only when option 370 holds "1", the statement is found, its current status code
        /// is 1052 with no reason and prefix codes, the new type's code is 1075 or 1086, and no
        /// operation has been created. Example: status 1052, ReasonCode and PrefixCode null,
        /// HasOperation false and new code 1086 gives false and the 1052 message; the same with
        /// HasOperation true gives true.
        /// </summary>
        public override bool CanCreateStatus(long newTypeId, string pguId, out string message)
        {
            EPGUStatementView view = null;
            EPGUStatementStatusType type;
            bool result = true;
            // All three lookups share this one unit of work, which is disposed when the block
            // ends.
            using (var uow = new DAL.Common.UnitOfWork(false))
            {
                view = new DAL.EPGU.EPGUStatementViewDAO(uow).GetByPguId(pguId);
                var regOption = new DAL.Common.RegionOptionDAO(uow).Get(370);
                type = new DAL.EPGU.EPGUStatementStatusTypeDAO(uow).GetByIdWithoutItems(newTypeId);
                // When no statement has this PguId, or the option is not "1", the status is
                // allowed and the message stays null.
                if (regOption.ValueData == "1" && view != null)
                {
                    if (view.StatusTypeCode == 1052
                        && view.ReasonCode == null
                        && view.PrefixCode == null
                        && (type.Code == 1075 || type.Code == 1086)
                        && view.HasOperation == false)
                    {
                        message = "Не была создана операция в статусе 1052 \"Формирование результата\"";
                        result = false;
                    }
                    else
                    {
                        message = null;
                    }
                }
                else
                {
                    message = null;
                }
            }
            return result;
        }
    }
}
