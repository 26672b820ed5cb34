using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.Registration;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Фотокопии ПГУ.
    /// </summary>
    public class EPGUPhotocopyBLL : Platform.BLL.BaseBLL<EPGUPhotocopy>
    {
        /// <summary>
        /// Фотокопии ПГУ.
        /// </summary>
        protected IEPGUPhotocopyDAO epguPhotocopyDAO;

        /// <summary>
        /// Фотокопии ПГУ.
        /// </summary>
        /// <param name="userRights"></param>
        /// <param name="uow"></param>
        public EPGUPhotocopyBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {
            // The DAO shares the unit of work given to the base class, so its reads and the
            // SaveChangePhotocopy write run inside the caller's unit of work.
            epguPhotocopyDAO = new EPGUPhotocopyDAO(uow);
        }

        /// <summary>
        /// Возвращает заявления по типу фотокопии и Id объекта.
        /// </summary>
        /// <param name="objectType"></param>
        /// <param name="object_Id"></param>
        /// <returns></returns>
        public List<Core.Data.EPGUPhotocopy> GetByObjectTypeAndId(string objectType, long object_Id)
        {
            return epguPhotocopyDAO.GetByObjectTypeAndId(objectType, object_Id);
        }

        /// <summary>
        /// Сохраняет файл с подписью в модели фотокопий.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="fileBytes"></param>
        public void SaveChangePhotocopy(long id, Byte[] fileBytes)
        {
            epguPhotocopyDAO.SaveChangePhotocopy(id, fileBytes);
        }

        /// <summary>
        /// Возвращает последнее решение о приостановке по заявлению Id.
        /// </summary>
        /// <param name="pguId"></param>
        /// <returns></returns>
        public EPGUPhotocopy GetDecisionAboutSuspensionPhotocopy(string pguId)
        {
            try
            {
                var statement = new EPGUStatementViewDAO(uow).GetByPguId(pguId);
                // The object type is the statement class name followed by the photocopy type
                // constant. Service groups 11, 4, 2 and 1 pick the attraction, certificate issue,
                // car checkup and car registration prefixes. Reading Value on a null ServiceGroup
                // throws, and the catch below wraps that.
                if (statement.ServiceGroup.Value == 11)
                    return epguPhotocopyDAO.GetDecisionAboutSuspensionById(statement.Id, "EPGUAttractionStatement" + EPGUPhotocopyTypeConsts.DecisionAboutSuspension);

                if (statement.ServiceGroup.Value == 4)
                    return epguPhotocopyDAO.GetDecisionAboutSuspensionById(statement.Id, "EPGUCertificateIssueStatement" + EPGUPhotocopyTypeConsts.DecisionAboutSuspension);

                if (statement.ServiceGroup.Value == 2)
                    return epguPhotocopyDAO.GetDecisionAboutSuspensionById(statement.Id, "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.DecisionAboutSuspension);

                if (statement.ServiceGroup.Value == 1)
                    return epguPhotocopyDAO.GetDecisionAboutSuspensionById(statement.Id, "EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.DecisionAboutSuspension);

                // Any other service group has no suspension decision type here, so the caller gets
                // null rather than an exception.
                return null;
            }
            catch (Exception e)
            {
                // Every failure, including a statement that was not found, surfaces under this one
                // message, with the cause kept as the inner exception.
                throw new Exception("Ошибка при получении решения о приостановке! ", e);
            }
        }

        /// <summary>
        /// Возвращает последние электронные СВР по заявлению Id.
        /// </summary>
        /// <param name="pguId"></param>
        /// <returns></returns>
        public List<EPGUPhotocopy> GetSvrElectronicPhotocopy(string pguId)
        {
            try
            {
                // Null means the service code is not a registration service. An empty list means
                // it is one, but no electronic certificate has been saved yet.
                List<EPGUPhotocopy> result = null;
                var statement = new EPGUStatementViewDAO(uow).GetByPguId(pguId);
                //Если это услуги "Регистрация транспортного средства" или "Регистрация транспортного средства с осмотром" или "Регистрация транспортного средства (перерегистрация)" или "Приостановление c выдачей свидетельства о регистрации транспортного средства" или "Возобновление после приостановления с выдачей свидетельства о регистрации транспортного средства"
                if (statement.ServiceCode == "CarRegistrationMain" || statement.ServiceCode == "CarRegistrationMainWithInspection" ||
                    statement.ServiceCode == "CarRegistrationEdit" || statement.ServiceCode == "Suspension" || statement.ServiceCode == "Resume")
                {
                    result = new List<EPGUPhotocopy>();
                    var carRegistrationStatement = new EPGUCarRegistrationStatementDAO(uow).GetByPguId(pguId);
                    var type = "EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.SvrElectronic;
                    // Certificates are looked up per registered car by the car row Id, not the
                    // statement Id. Cars without a saved certificate are skipped, so the result
                    // can be shorter than the car list.
                    foreach (var car in carRegistrationStatement.EPGURegistrationCar)
                    {
                        // The same latest-photocopy lookup used for suspension decisions serves
                        // here. Only the object type string selects electronic certificates.
                        var item = epguPhotocopyDAO.GetDecisionAboutSuspensionById(car.Id, type);
                        if (item != null)
                        {
                            result.Add(item);
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при получении электронных СВР! ", e);
            }
        }

        /// <summary>
        /// Возвращает последние акты техн. осмотра по заявлению Id.
        /// </summary>
        /// <param name="pguId"></param>
        /// <returns></returns>
        public List<EPGUPhotocopy> GetActCheckupPhotocopy(string pguId)
        {
            try
            {
                // Null when the statement is not in service group 2, and an empty list when it is
                // but has no saved acts.
                List<EPGUPhotocopy> result = null;
                var statement = new EPGUStatementViewDAO(uow).GetByPguId(pguId);
                // Comparing the nullable group directly to 2 gives false for a null group instead
                // of throwing.
                if (statement.ServiceGroup == 2)
                {
                    result = new List<EPGUPhotocopy>();
                    var carCheckupStatement = new EPGUCarCheckupStatementDAO(uow).GetByPguId(pguId);
                    var type = "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.CheckupAct;
                    // Checkup acts are stored against each checkup car Id.
                    foreach (var car in carCheckupStatement.EPGUCheckupCar)
                    {
                        var item = epguPhotocopyDAO.GetDecisionAboutSuspensionById(car.Id, type);
                        if (item != null)
                        {
                            result.Add(item);
                        }
                    }
                }
                return result;
            }
            catch (Exception e)
            {
                throw new Exception("Ошибка при получении актов ТО! ", e);
            }
        }

        /// <summary>
        /// Возвращает последнию фотокопию в зависимости от Id, type.
        /// </summary>
        /// <param name="id"></param>
        /// <param name="objectType"></param>
        /// <returns></returns>
        public EPGUPhotocopy GetFilesByObjectId(long id, string objectType)
        {
            return epguPhotocopyDAO.GetFilesByObjectId(id, objectType);
        }
    }
}
