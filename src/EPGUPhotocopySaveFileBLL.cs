/*
 * Stores generated documents as photocopy records in the database. The two car-specific methods
 * pick one car entry from a statement's collection and build the object type from the statement
 * class name followed by a photocopy type constant. They also compose a display name and hand
 * everything to SaveEPGUFile, which opens its own unit of work and delegates creation to the DAO.
 * A null or empty car collection saves nothing, and every method rethrows failures wrapped with
 * the original as the inner exception.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Сохранение фотокопий.
    /// </summary>
    public class EPGUPhotocopySaveFileBLL
    {
        /// <summary>
        /// Сохраняет полученный документ в модели фотокопии. Результат добавляется в список ответов.
        /// </summary>
        public static void SaveActEpguCarCheckup(byte[] byteArray, ICollection<EPGUCheckupCar> ePGUCheckupCar, string grzSerieNumber)
        {
            try
            {
                if (ePGUCheckupCar != null && ePGUCheckupCar.Count > 0)
                {
                    // The car is matched by exact registration plate string equality with
                    // grzSerieNumber.
                    var actCarCheckup = ePGUCheckupCar.FirstOrDefault(x => x.Grz.Equals(grzSerieNumber));
                    // The object type string must match the one
                    // EPGUPhotocopyBLL.GetActCheckupPhotocopy builds, or the saved act is not
                    // found when read back.
                    var objectType = "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.CheckupAct;
                    // The record is tied to the checkup car's Id, not the statement's.
                    SaveEPGUFile(byteArray, actCarCheckup.Id, objectType, null, null, actCarCheckup.CarName + " ГРЗ " + actCarCheckup.Grz);//сохраняем данные в журнале ПГУ
                }
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при сохранении Акта ТО!", e);
            }
        }

        /// <summary>
        /// Сохраняет полученный документ в модели фотокопии. Результат добавляется в список ответов.
        /// </summary>
        public static void SaveEpguSvrElectronic(byte[] byteArray, ICollection<EPGURegistrationCar> ePGURegistrationCar, CarView carView)
        {
            try
            {
                if (ePGURegistrationCar != null && ePGURegistrationCar.Count > 0)
                {
                    // The registration car is matched by its Operation_Id against the car view's
                    // Id.
                    var svrElectronicCar = ePGURegistrationCar.FirstOrDefault(x => x.Operation_Id == carView.Id);
                    var objectType = "EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.SvrElectronic;
                    // The name pads the series to two digits and the number to six, for example
                    // series "7" and number 1234 give "07 001234". A null number leaves nothing
                    // after the space.
                    SaveEPGUFile(byteArray, svrElectronicCar.Id, objectType, null, null, (svrElectronicCar.CarName + " СВР " + carView.SvrSerie.PadLeft(2, '0') + " " + (carView.SvrNumber == null ? null : carView.SvrNumber.Value.ToString().PadLeft(6, '0'))));//сохраняем данные в журнале ПГУ
                }
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при сохранении Акта ТО!", e);
            }
        }

        /// <summary>
        /// Сохраняет документ из КИС ЕПГУ в БД.
        /// </summary>
        /// <param name="byteArray"></param>
        public static EPGUPhotocopy SaveEPGUFile(byte[] byteArray, Int64 object_Id, string objectType, Int64? photocopyId = null, string pguId = null, string name = null)
        {
            try
            {
                // Each call opens a fresh unit of work, separate from any caller's, and disposes
                // it when the block exits, including on exceptions.
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    var epguPhotocopyDAO = new EPGUPhotocopyDAO(unitOfWork);
                    // A null byte array raises an exception here, which the catch below wraps
                    // again.
                    if (byteArray == null)
                        throw new Exception("Файл не был сформирован!");

                    // The photocopyId, pguId and name values are optional and are passed through
                    // unchanged.
                    return epguPhotocopyDAO.CreatePhotocopyAnswer(byteArray, object_Id, objectType, photocopyId, pguId, name);
                }
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при сохранение файла!", e);
            }
        }
    }
}
