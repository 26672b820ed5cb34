/*
 * Business-logic classes for EPGU statement types, each binding the generic CRUD base to its own
 * DAO, constructed with the instance's unit of work. EPGUStatementBLL<T> adds lookup by portal id
 * by casting that DAO to IEPGUStatementDAO<T>, so GetByPguId works only when GetCRUDDAO returns a
 * DAO implementing that interface. Car registration gathers per-car operation data for a printed
 * register and checks for an attached electronic SVR photocopy. Car checkup checks for an attached
 * checkup act and lists a statement's cars. Certificate issue maps a SMEV deprivation check reply
 * to a status code and message, saving the result through its DAO before returning it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Domain.EPGU.Web;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Registration;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.EPGU.Interface;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    public abstract class EPGUStatementBLL<T> : AbstractCRUDBLL<T> where T : DomainObject, new()
    {
        public EPGUStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }
        public T GetByPguId(string pguId)
        {
            // The subclasses here each return a freshly built DAO, so each lookup uses a new DAO
            // on the same unit of work; the cast throws InvalidCastException when the DAO does not
            // implement IEPGUStatementDAO<T>.
            return ((IEPGUStatementDAO<T>)GetCRUDDAO()).GetByPguId(pguId);
        }
    }

    public class EPGUCarRegistrationViewStatementBLL : EPGUStatementBLL<EPGUCarRegistrationStatementView>
    {
        public EPGUCarRegistrationViewStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        public override IAbstractDAO<EPGUCarRegistrationStatementView> GetCRUDDAO()
        {
            return new EPGUCarRegistrationStatementViewDAO(uow);
        }
    }

    public class EPGUIssueBlankToManufacturerBLL : EPGUStatementBLL<EPGUIssueBlankToManufacturer>
    {
        public EPGUIssueBlankToManufacturerBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        public override IAbstractDAO<EPGUIssueBlankToManufacturer> GetCRUDDAO()
        {
            return new EPGUIssueBlankToManufacturerDAO(uow);
        }
    }

    public class EPGUMortgageStatementBLL : EPGUStatementBLL<EPGUMortgageStatement>
    {
        public EPGUMortgageStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        public override IAbstractDAO<EPGUMortgageStatement> GetCRUDDAO()
        {
            return new EPGUMortgageStatementDAO(uow);
        }
    }

    public class EPGUPretentionComissionBLL : EPGUStatementBLL<EPGUPretentionComission>
    {
        public EPGUPretentionComissionBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        public override IAbstractDAO<EPGUPretentionComission> GetCRUDDAO()
        {
            return new EPGUPretentionComissionDAO(uow);
        }
    }

    public class EPGUTechnicalEstimationBLL : EPGUStatementBLL<EPGUTechnicalEstimation>
    {
        public EPGUTechnicalEstimationBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        public override IAbstractDAO<EPGUTechnicalEstimation> GetCRUDDAO()
        {
            return new EPGUTechnicalEstimationDAO(uow);
        }
    }

    public class EPGUTempCertificateIssueStatementBLL : EPGUStatementBLL<EPGUTempCertificateIssueStatement>
    {
        public EPGUTempCertificateIssueStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        public override IAbstractDAO<EPGUTempCertificateIssueStatement> GetCRUDDAO()
        {
            return new EPGUTempCertificateIssueStatementDAO(uow);
        }
    }
    
    public class EPGUTimeResolutionIssueStatementBLL : EPGUStatementBLL<EPGUTimeResolutionIssueStatement>
    {
        public EPGUTimeResolutionIssueStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        public override IAbstractDAO<EPGUTimeResolutionIssueStatement> GetCRUDDAO()
        {
            return new EPGUTimeResolutionIssueStatementDAO(uow);
        }
    }

    public class EPGUEducationLicenseStatementBLL : EPGUStatementBLL<EPGUEducationLicenseStatement>
    {
        public EPGUEducationLicenseStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        public override IAbstractDAO<EPGUEducationLicenseStatement> GetCRUDDAO()
        {
            return new EPGUEducationLicenseStatementDAO(uow);
        }
    }

    public class EPGUAttractionStatementBLL : EPGUStatementBLL<EPGUAttractionStatement>
    {
        public EPGUAttractionStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        public override IAbstractDAO<EPGUAttractionStatement> GetCRUDDAO()
        {
            return new EPGUAttractionStatementDAO(uow);
        }
    }

    public class EPGUCarRegistrationStatementBLL : EPGUStatementBLL<EPGUCarRegistrationStatement>
    {
        public EPGUCarRegistrationStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        /// <summary>
        /// Builds, for each car in the statement that has an operation id, the CarOperation to
        /// print beside it, and sets personNumber from the person of the first such operation; cars
        /// without an operation id are left out of the result. Deregistration statements build a
        /// CarOperation from the car view and transit issuance instead of loading a stored one.
        /// </summary>
        public Dictionary<EPGURegistrationCar, CarOperation> PreparePrintReestrDocumentCarRegistr(EPGUCarRegistrationStatement item, out long? personNumber)
        {
            var result = new Dictionary<EPGURegistrationCar, CarOperation>();
            var carOperationDAO = GetDAOFactory().GetDAO<CarOperationDAO>();
            var deregistrationCarOperationDAO = GetDAOFactory().GetDAO<CarDeregistrationOperationDAO>();
            var carViewDAO = GetDAOFactory().GetDAO<CarViewDAO>();
            // Stays null when no car has an operation id, e.g. when the statement has no cars.
            personNumber = null;
            // ToList takes a snapshot, so the loop iterates a copy of the car collection.
            foreach (var car in item.EPGURegistrationCar.ToList())
            {
                if (car.Operation_Id.HasValue)
                {
                    CarOperation carOperation = null;

                    // Case-sensitive ordinal match; any other service code, including null, loads
                    // the stored operation by id.
                    if (item.ServiceCode == "CarDeregistration")
                    {
                        // In this branch Operation_Id is a deregistration operation id, not a
                        // CarOperation id, so it is read through the deregistration DAO and the
                        // car's view is loaded from that operation's car.
                        var deregistration = deregistrationCarOperationDAO.GetById(car.Operation_Id.Value);
                        var carView = carViewDAO.GetByCarId(deregistration.Car.Id);

                        carOperation = new CarOperation();
                        carOperation.SvrSerie = carView.SvrSerie;
                        carOperation.SvrNumber = carView.SvrNumber;
                        // Current PSM data is used only when the serie is non-null and the number
                        // has a value; e.g. a set serie with a null number falls back to both
                        // discard values, so serie and number always come from the same source.
                        carOperation.PsmSerie = carView.PsmSerie != null && carView.PsmNumber.HasValue ? carView.PsmSerie : carView.DiscardPsmSerie;
                        carOperation.PsmNumber = carView.PsmSerie != null && carView.PsmNumber.HasValue ? carView.PsmNumber : carView.DiscardPsmNumber;
                        carOperation.Person_Id = carView.Person_Id;


                        var transitIssuance = base.GetDAO<TransitIssuanceDAO>().GetByCarDeregistrationId(deregistration.Id);
                        // Plate fields are filled only when a transit issuance is linked to this
                        // deregistration; otherwise they keep the values a new CarOperation has.
                        if (transitIssuance != null)
                        {
                            carOperation.GrzNumber = transitIssuance.TransitNumber;
                            carOperation.GrzSerie = transitIssuance.TransitSerie;
                            carOperation.GrzCode = transitIssuance.TransitCode;
                        }
                    }
                    else
                    {
                        carOperation = carOperationDAO.GetById(car.Operation_Id.Value);
                    }

                    result.Add(car, carOperation);

                    // Only the first car processed sets the person number; later cars do not
                    // change it. Person_Id.Value throws if that operation has no person.
                    if (!personNumber.HasValue)
                    {
                        personNumber = GetDAOFactory().GetDAO<PersonDAO>().GetById(carOperation.Person_Id.Value).Number;
                    }

                }
            }
            return result;
        }                       

        /// <summary>
        /// Returns true when the statement with this portal id has a registration car whose
        /// Operation_Id equals operation_Id and that car has at least one photocopy of the
        /// electronic SVR type. A blank pguId, no cars, no matching car or no photocopies give
        /// false; any exception is rethrown wrapped with a fixed message.
        /// </summary>
        public bool IsExistSvrElectronic(string pguId, long operation_Id)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(pguId))
                {
                    var statement = GetByPguId(pguId);

                    if (statement.EPGURegistrationCar?.Count > 0)
                    {
                        var car = statement.EPGURegistrationCar.FirstOrDefault(x => x.Operation_Id == operation_Id);
                        if (car == null)
                            return false;

                        // The photocopy object type is the statement class name followed by the
                        // SVR electronic constant; photocopies are keyed by the registration car
                        // record's Id, not by the operation id.
                        string objectType = $"{nameof(EPGUCarRegistrationStatement)}{EPGUPhotocopyTypeConsts.SvrElectronic}";
                        var photocopies = new EPGUPhotocopyBLL(CheckUserRight._userRights, uow).GetByObjectTypeAndId(objectType, car.Id);

                        if (photocopies != null && photocopies.Count > 0)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при проверке наличия акта ТО.", ex);
            }
        }

        public override IAbstractDAO<EPGUCarRegistrationStatement> GetCRUDDAO()
        {
            return new EPGUCarRegistrationStatementDAO(uow);
        }
    }

    public class EPGUCarCheckupStatementBLL : EPGUStatementBLL<EPGUCarCheckupStatement>
    {
        /// <summary>
        /// Created once in the constructor on the same unit of work and used by GetEPGUCheckupCars;
        /// IsExistActCheckup goes through GetCRUDDAO instead.
        /// </summary>
        protected IEPGUCarCheckupStatementDAO epguCarCheckupStatementDAO;

        public EPGUCarCheckupStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {
            this.epguCarCheckupStatementDAO = new EPGUCarCheckupStatementDAO(uow);
        }

        /// <summary>
        /// True when the first car matched by plate, plate from operation, or work number has a
        /// checkup act attached. Only non-blank values are compared; with no match it is false.
        /// </summary>
        public bool IsExistActCheckup(string pguId, string grz, string workNumber)
        {
            try
            {
                if (!String.IsNullOrWhiteSpace(pguId))
                {
                    var statement = ((IEPGUCarCheckupStatementDAO)GetCRUDDAO()).GetByPguId(pguId);

                    if (statement.EPGUCheckupCar?.Count > 0)
                    {
                        // Takes the first car in collection order that satisfies any of the three
                        // conditions; e.g. with grz null and workNumber "W1", only a car whose
                        // WorkNumber is "W1" can match, since a non-blank Grz never equals null.
                        EPGUCheckupCar car = statement.EPGUCheckupCar
                            .FirstOrDefault(x => (!String.IsNullOrWhiteSpace(x.Grz) && x.Grz.Equals(grz))
                                           || (!String.IsNullOrWhiteSpace(grz) && x.GrzFromOperation == grz)
                                           || (!String.IsNullOrWhiteSpace(workNumber) && x.WorkNumber == workNumber));
                        if (car == null)
                            return false;

                        // Same object-type scheme as for SVR photocopies, with the checkup act
                        // constant and the checkup car's Id.
                        string objectType = $"{nameof(EPGUCarCheckupStatement)}{EPGUPhotocopyTypeConsts.CheckupAct}";
                        var photocopies = new EPGUPhotocopyBLL(CheckUserRight._userRights, uow).GetByObjectTypeAndId(objectType, car.Id);

                        if (photocopies != null && photocopies.Count > 0)
                            return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при проверке наличия акта ТО.", ex);
            }
        }

        public override IAbstractDAO<EPGUCarCheckupStatement> GetCRUDDAO()
        {
            return new EPGUCarCheckupStatementDAO(uow);
        }

        /// <summary>
        /// Returns null for a blank pguId without querying; otherwise the car collection of the
        /// statement loaded through the constructor-created DAO. Exceptions are wrapped with a
        /// fixed message.
        /// </summary>
        public ICollection<EPGUCheckupCar> GetEPGUCheckupCars(string pguId)
        {
            try
            {
                if (String.IsNullOrWhiteSpace(pguId))
                {
                    return null;
                }

                var carCheckupStatement = epguCarCheckupStatementDAO.GetByPguId(pguId);

                return carCheckupStatement.EPGUCheckupCar;
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при получении машин в заявлении.", ex);
            }
        }
    }

    public class EPGUCertificateIssueStatementBLL : EPGUStatementBLL<EPGUCertificateIssueStatement>
    {
        public EPGUCertificateIssueStatementBLL(List<UserRights> userRights, UnitOfWorkBase uow)
            : base(userRights, uow)
        {

        }

        /// <summary>
        /// Records and returns the outcome of a deprivation check reply for the statement pguId.
        /// Status codes used: 1 while the request is accepted for processing, 2 when no deprivation
        /// is reported, 3 for an active deprivation or any error. Every branch saves through the
        /// DAO before returning the same id, message and status.
        /// </summary>
        public CheckBaseResponse ResponseParsingRecordCheckDeprivationSMEV(SMEVQuestion result, string pguId)
        {
            try
            {
                Int64 responseId = result.Id;

                if (result.IsGotResult)
                {
                    // String.Contains is ordinal and case-sensitive, and this list is tested
                    // first: a text containing both "Оконченное лишение" and "Действующее лишение"
                    // yields status 2.
                    if (new[] { "Лишение отсутствует", "Лишения отсутствуют", "Постановления по данному лицу не найдены", "Оконченное лишение", "Запрашиваемые сведения не найдены" }.Any(x => result.ShortResultText.Contains(x)))
                    {
                        byte statusId = 2;
                        string message = "Лишения отсутствуют";
                        ((IEPGUCertificateIssueStatementDAO)GetCRUDDAO()).AddResultDeprivation(pguId, responseId, message, statusId);

                        return new CheckBaseResponse(responseId, message, statusId);
                    }
                    else if (result.ShortResultText.Contains("Действующее лишение"))
                    {
                        byte statusId = 3;
                        string message = "Действующее лишение";
                        ((IEPGUCertificateIssueStatementDAO)GetCRUDDAO()).AddResultDeprivation(pguId, responseId, message, statusId);

                        return new CheckBaseResponse(responseId, message, statusId);
                    }
                    else
                    {
                        // A received result matching neither pattern is stored as an error with
                        // status 3.
                        byte statusId = 3;
                        string message = "При запросе возникла ошибка";
                        ((IEPGUCertificateIssueStatementDAO)GetCRUDDAO()).AddResultDeprivation(pguId, responseId, message, statusId);

                        return new CheckBaseResponse(responseId, message, statusId);
                    }
                }
                else
                {
                    // Without a result, the word "Ошибка" in the short text marks a failure; the
                    // full ResultText, not a fixed message, is saved via
                    // AddErrorResultDeprivation.
                    if (result.ShortResultText.Contains("Ошибка"))
                    {
                        byte statusId = 3;
                        ((IEPGUCertificateIssueStatementDAO)GetCRUDDAO()).AddErrorResultDeprivation(pguId, responseId, result.ResultText, statusId);

                        // The returned message is just "Ошибка" unless the question id is 0, in
                        // which case ": " and the text produced by SetResultText900 from
                        // ResultText are appended.
                        return new CheckBaseResponse(responseId, "Ошибка" + ((result.Id == 0) ? (": " + DAL.EPGU.Helper.EPGUHelper.SetResultText900(result.ResultText)) : String.Empty), statusId);
                    }
                    else
                    {
                        // Any other reply without a result counts as still in progress, status 1.
                        byte statusId = 1;
                        string message = "Запрос принят в обработку";
                        ((IEPGUCertificateIssueStatementDAO)GetCRUDDAO()).AddResultDeprivation(pguId, responseId, message, statusId);

                        return new CheckBaseResponse(responseId, message, statusId);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при разборе ответа МВД. ", ex);
            }
        }

        public override IAbstractDAO<EPGUCertificateIssueStatement> GetCRUDDAO()
        {
            return new EPGUCertificateIssueStatementDAO(uow);
        }
    }
}
