/*
 * Checks rights on inspectorate mapping records by delegating to
 * OnlyMainInspectorateValidateRightItem, then withdrawing any grant when the instance was built
 * with the flag set to false.
 */
#region

using System;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.BLL.Validate;
using IS.DaldeNia.Platform.Core.Data;

#endregion

namespace IS.DaldeNia.BLL.EPGU.Validate
{
    public class EPGUInspectorateMappingValidateRightItem : ICheckRightItem
    {
        public EPGUInspectorateMappingValidateRightItem(bool isUsed)
        {
            _isUsed = isUsed;
        }

        private readonly bool _isUsed;


        public string GetErrorMessage()
        {
            return "Отсутствуют права на добавление, редактирование и удаление записей";
        }

        public bool CheckInspectorateCRUDRights<T>(Inspector inspector, T item, out long? itemInspectorate_Id)
        {
            var result = false;
            itemInspectorate_Id = null;
            if (!(item is EPGUInspectorateMapping))
            {
                throw new Exception("Объект для проверки прав не является типом EPGUInspectorateMapping");
            }

            // The delegate's out value flows straight into the caller's itemInspectorate_Id.
            result = new OnlyMainInspectorateValidateRightItem().CheckInspectorateCRUDRights(inspector, item, out itemInspectorate_Id);

            // The flag can only revoke a grant, never add one: a false result from the delegate
            // stays false whatever the flag holds.
            if (result && !_isUsed)
            {
                result = false;
            }

            return result;
        }
    }
}
