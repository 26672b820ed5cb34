using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// Чтение и запись настроек региона.
    /// </summary>
    public interface IGetOption
    {
        RegionOption Get(long id);

        string GetOptionString(long id);

        void SetOption(long id, string value);
    }
}
