using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;

namespace IS.DaldeNia.Platform.BLL.Interface
{
    /// <summary>
    /// Check of the inspector's right to change an item.
    /// </summary>
    public interface ICheckRightItem
    {
        bool CheckInspectorateCRUDRights<T>(Inspector inspector, T item, out long? itemInspectorate_Id);

        string GetErrorMessage();
    }

    public interface IAbstractCRUDBLL<T, TParam> where T : DomainObject where TParam : BaseQueryParam
    {
    }

    public interface IAbstractCRUDBLL<T> : IAbstractCRUDBLL<T, BaseQueryParam> where T : DomainObject
    {
    }
}

namespace IS.DaldeNia.Platform.BLL.Validate
{
    using IS.DaldeNia.Platform.BLL.Interface;

    /// <summary>
    /// Grants changes only to an inspector of the main inspectorate.
    /// </summary>
    public class OnlyMainInspectorateValidateRightItem : ICheckRightItem
    {
        public bool CheckInspectorateCRUDRights<T>(Inspector inspector, T item, out long? itemInspectorate_Id)
        {
            itemInspectorate_Id = inspector?.Inspectorate_Id;
            return inspector?.Inspectorate?.IsMain == true;
        }

        public string GetErrorMessage()
        {
            return "Изменения доступны только инспекторам главной инспекции";
        }
    }
}

namespace IS.DaldeNia.Platform.Core.Data.Enum
{
    /// <summary>
    /// What a save does with the item: the slot of the item strategy that prepares it.
    /// </summary>
    public enum ExecuteType
    {
        Get,
        Create,
        Update,
        View
    }
}

namespace IS.DaldeNia.Platform.BLL.Param
{
    /// <summary>
    /// Result of a save: the id of the saved item.
    /// </summary>
    public class ResultSave
    {
        public long Id { get; set; }
    }

    /// <summary>
    /// The caller's query that came with a save.
    /// </summary>
    public class QueryParamDeserialize
    {
    }

    /// <summary>
    /// Validation parameters of a save.
    /// </summary>
    public class BaseParamValidate
    {
    }
}
