/*
 * Contract for portal photocopy files bound to an object by type and Id. GetByObjectTypeAndId
 * takes the type first, while the other methods take the Id first.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// Фотокопии ПГУ.
    /// </summary>
    public interface IEPGUPhotocopyDAO
    {
        List<EPGUPhotocopy> GetByObjectTypeAndId(string objectType, long object_Id);

        void SaveChangePhotocopy(long id, byte[] fileBytes);

        EPGUPhotocopy GetDecisionAboutSuspensionById(long object_Id, string objectType);

        EPGUPhotocopy GetFilesByObjectId(long object_Id, string objectType);
    }
}
