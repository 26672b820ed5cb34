/*
 * Grants the right to create, edit or delete a statement when the inspector's inspectorate code
 * matches the statement's current or creating inspectorate, or when the inspector holds one named
 * editing role; callers show the fixed denial text otherwise.
 */
#region

using System;
using System.Linq;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.Core.Data;

#endregion

namespace IS.DaldeNia.BLL.EPGU
{
    public class AllEPGUStatementValidateRightItem : ICheckRightItem
    {
        #region Implementation of ICheckRightItem

        public bool CheckInspectorateCRUDRights<T>(Inspector inspector, T item, out long? itemInspectorate_Id)
        {
            bool result = false;
            // Left null on every path, so this check never reports an inspectorate id.
            itemInspectorate_Id = null;
            if (!(item is IEPGUStatement))
            {
                throw new Exception("Объект проверки прав не является IEPGUStatement");
            }
            // An inspector without a role collection gets null here, so only the two inspectorate
            // comparisons can grant access.
            var roles = inspector.InspectorRole?.Select(x => x.Role.Name).ToList();
            if (((item as IEPGUStatement).Inspectorate == inspector.Inspectorate.Code) ||
                ((item as IEPGUStatement).CreatedInspectorate == inspector.Inspectorate.Code) ||
                (roles != null && roles.Contains("ГТН_ПГУ_Редактирование_Портальных_Заявлений")))
            {
                result = true;
            }
            return result;
        }

        public string GetErrorMessage()
        {
            return "Отсутствуют права на редактирование, удаление заявления";
        }

        #endregion
    }
}
