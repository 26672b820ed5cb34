using System.Collections.Generic;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common.Exeption;

namespace IS.DaldeNia.Platform.BLL
{
    /// <summary>
    /// The user's rights and the check of an item before it is saved or deleted.
    /// </summary>
    public class CheckUserRight
    {
        public List<UserRights> _userRights;
        public ICheckRightItem _checkRightItem;

        public CheckUserRight(List<UserRights> userRights, ICheckRightItem checkRightItem)
        {
            _userRights = userRights;
            _checkRightItem = checkRightItem;
        }

        /// <summary>
        /// Throws with the check's message when the check denies the item to the signed-in inspector.
        /// </summary>
        public void Check<T>(T item)
        {
            if (_checkRightItem != null && !_checkRightItem.CheckInspectorateCRUDRights(Current.Inspector, item, out long? _))
            {
                throw new CheckRightsException(_checkRightItem.GetErrorMessage());
            }
        }
    }
}

namespace IS.DaldeNia.Platform.DAL.Common.Exeption
{
    public class CheckRightsException : System.Exception
    {
        public CheckRightsException(string message) : base(message)
        {
        }
    }
}
