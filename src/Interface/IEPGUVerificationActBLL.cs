using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.BLL.Interface;
using IS.DaldeNia.Platform.Core.Data.Infrastructure.ParamQuery;
using IS.DaldeNia.Platform.Core.Services;

namespace IS.DaldeNia.BLL.EPGU.Interface
{
    /// <summary>
    /// Интерфейс бизнес-логики EPGUVerificationAct
    /// </summary>
    public interface IEPGUVerificationActBLL : IAbstractCRUDBLL<EPGUVerificationAct>,
                                               IAbstractCRUDBLL<EPGUVerificationAct, BaseQueryParam>
    {
        /// <summary>
        /// Получить данные планируемого транспортного средства по его id
        /// </summary>
        /// <param name="carId">id транстпортного средства в ЕПГУ</param>
        /// <returns>Объект транспортного средства</returns>
        EPGURegistrationCar GetCarById(long carId);

        /// <summary>
        /// Получить данные плана проведения поверки по карточке ТС
        /// </summary>
        /// <param name="carId">id ТС</param>
        EPGUVerificationAct GetByCarId(long carId);
    }
}
