/*
 * Builds answers to EPGU information requests about the vehicles or attractions registered to a
 * person, and later turns the saved answer into a PDF. The two creation flows load a statement and
 * resolve the applicant or representative to a person number with FoundPersonNumberByRequisites.
 * They keep only items registered before today, fill a print template through PrintHtmlHelper and
 * save its bytes as a new file linked to the statement. The saved file is found again through the
 * statement's service code and an object type built as statement type name plus
 * EPGUPhotocopyTypeConsts.RequestInfo, then converted to PDF and written back onto the same
 * photocopy record. Each public method opens its own UnitOfWork, so no state is kept between
 * calls.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.SMEV;
using IS.DaldeNia.DAL.Registration;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Attraction;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Common;
using System.Collections.Generic;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.BLL.EPGU
{
    /// <summary>
    /// Прикладной класс для предоставления информации о наличии авто/аттракционах по заявлению ЕПГУ
    /// </summary>
    public class EPGURequestInfoBLL
    {
        #region Получение фотокопии запроса на информацию ЕПГУ
        /// <summary>
		/// Выбор фотокопии по Id
		/// </summary>
        public EPGUPhotocopy GetEPGUPhotocopyRequestInfo(string pguId, List<UserRights> currentUserRights)
        {
            // Every failure, the statement lookup included, is rethrown with a message about
            // forming the PDF, and the original is kept as the inner exception.
            try
            {
			    // Both BLL objects are built on this one unit of work, so the statement lookup and
			    // the file lookup share one context.
			    using (UnitOfWork uow = new UnitOfWork(false))
			    {
                    //Создание БЛ-объектов
				    EPGUStatementViewBLL  statementBLL = new EPGUStatementViewBLL(currentUserRights, uow);

                    //Получение заявления
					EPGUStatementView epguStatement = statementBLL.GetByPguId(pguId);
                    string objectType = string.Empty;
                    // Only two service codes are recognised. Each maps to the same type name the
                    // creation methods use when they save, so "CarRequestInfo" gives
                    // "EPGUCarRegistrationStatement" plus the RequestInfo suffix.
                    if (epguStatement.ServiceCode == "CarRequestInfo")
                    {
                        objectType = "EPGUCarRegistrationStatement";
                    }
                    else if (epguStatement.ServiceCode == "AttractionRequestInfo")
                    {
                        objectType = "EPGUAttractionStatement";
                    }
                    else
                    {
                        // An unrecognised service code returns null instead of throwing.
                        // PrintRequestInfoToPDF treats a null photocopy as nothing to print.
                        return null;
                    }
                    objectType = objectType + EPGUPhotocopyTypeConsts.RequestInfo;
                    // The file is looked up by the statement's Id together with the composed type
                    // string, not by pguId.
                    return new EPGUPhotocopyBLL(currentUserRights, uow).GetFilesByObjectId(epguStatement.Id, objectType);
                }
                
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при формировании pdf документа: ", ex);
            }
        }

        /// <summary>
        /// Converts the stored answer image to PDF through PrintPDF and saves the result over the
        /// same photocopy, because its Id is passed where the creation methods pass null. It then
        /// returns the PDF bytes. A null photocopy returns null and saves nothing. Object_Id must
        /// have a value: calling .Value on an empty nullable throws, and that is wrapped like any
        /// other failure.
        /// </summary>
        public byte[] PrintRequestInfoToPDF(string pguId, EPGUPhotocopy photocopy, SignField signField, Inspector currentInspector)
        {
            try
            {
                byte[] PDFDocument = null;

                using (UnitOfWork uow = new UnitOfWork(false))
                {
                    if (photocopy != null)
                    {
                        // The signing field and inspector are only passed through to the print
                        // helper, which does the PDF conversion.
                        PDFDocument = PrintPDF(photocopy.Image, signField, currentInspector);
                        EPGUPhotocopySaveFileBLL.SaveEPGUFile(PDFDocument, photocopy.Object_Id.Value, photocopy.ObjectType, photocopy.Id, pguId,null);
                        // The commit runs inside the using block, so it happens before the unit of
                        // work is disposed.
                        uow.SaveChangesWithoutCheck();
                    }
                }
                return PDFDocument;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при формировании pdf документа: ", ex);
            }
        }

        /// <summary>
        /// A thin static wrapper. A failure in PrintHtmlHelper.PrintPDF is rethrown with a message
        /// about signing the document, and the original is kept as the inner exception.
        /// </summary>
        public static byte[] PrintPDF(byte[] byteDocument, SignField signField, Inspector inspector)
        {
            try
            {
                return Common.PrintHelper.PrintHtmlHelper.PrintPDF(byteDocument, signField, inspector);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при подписи документа; ", ex);
            }
        }
		#endregion

        #region Поиск персоны по реквизитам
        /// <summary>
        /// Resolves request requisites to one person Number, or null when nothing matches. For a
        /// physical person it merges a name and birth-date search with an identity-document search.
        /// For a legal entity it searches by INN. Each search tries the current inspectorate before
        /// all inspectorates. The physical and juridical inputs are used only in their own branch:
        /// for example, juridicalInn is ignored when isPhysical is true.
        /// </summary>
        public Int64? FoundPersonNumberByRequisites(bool isPhysical, string physicalFirstname, string physicalSurname, DateTime? physicalBirthDate, int? physicalIdentityDocumentType, string physicalIdentityDocumentNumber, string juridicalInn, Int64 currentInspectorateId)
        {
            using (UnitOfWork uow = new UnitOfWork(false))
            {
                //Создание DAO-объектов
                PersonViewDAO personViewDAO = new PersonViewDAO(uow);
                List<PersonView> foundPersons = new List<PersonView>();
                if (isPhysical)
                {
                    // The name search runs only when both first name and surname are present. The
                    // birth date may be null and is passed on as it is.
                    if (!string.IsNullOrEmpty(physicalFirstname) && !string.IsNullOrEmpty(physicalSurname))
                    {
                        foundPersons = personViewDAO.GetPersonByFIOAndBirthdate(physicalFirstname, physicalSurname, physicalBirthDate, null, currentInspectorateId);
                        // The all-inspectorates name search is only a fallback, used when the
                        // local search returned nothing.
                        if (foundPersons.Count == 0)
                        {
                            foundPersons = personViewDAO.GetPersonByFIOAndBirthdateAllInspectorates(physicalFirstname, physicalSurname, physicalBirthDate, null);
                        }
                    }
                    // The list stays null when the document type or number is missing, and the
                    // merge below then skips it.
                    List<PersonView> foundPersonsByDoc = null;
                    if (physicalIdentityDocumentType.HasValue && !string.IsNullOrEmpty(physicalIdentityDocumentNumber))
                    {
                        // The local document search is scoped by
                        // Platform.DAL.Common.Current.Inspectorate_Id, not by the
                        // currentInspectorateId parameter used for the name search.
                        foundPersonsByDoc = personViewDAO.GetPersonByIdentityDocument((int)physicalIdentityDocumentType, physicalIdentityDocumentNumber, Platform.DAL.Common.Current.Inspectorate_Id);
                        // The document search widens to all inspectorates only when both the local
                        // document search and the name search came back empty. A name match from
                        // anywhere is enough to keep the document search local.
                        if (foundPersonsByDoc.Count == 0 && foundPersons.Count == 0)
                        {
                            foundPersonsByDoc = personViewDAO.GetPersonByIdentityDocumentAllInspectorates((int)physicalIdentityDocumentType, physicalIdentityDocumentNumber);
                        }
                    }
                    
                    if (foundPersonsByDoc != null)
                    {
                        foreach (var person in foundPersonsByDoc)
                        {
                            // Merges by Id without duplicates, and name matches stay in front. If
                            // names find [A] and documents find [A, B], the list becomes [A, B],
                            // so First below picks a name match over a document-only match.
                            if (foundPersons.Count(x => x.Id == person.Id) == 0)
                                foundPersons.Add(person);
                        }
                    }
                }
                else
                {
                    // An empty INN leaves the list empty, so the result is null.
                    if (!string.IsNullOrEmpty(juridicalInn))
                    {
                        // As for persons, the current inspectorate is searched first, and all
                        // inspectorates only if that finds nothing.
                        foundPersons = personViewDAO.GetPersonByINN(juridicalInn, currentInspectorateId);
                        if (foundPersons.Count == 0)
                        {
                            foundPersons = personViewDAO.GetPersonByINNAllInspectorates(juridicalInn);
                        }
                    }
                }
                Int64? FoundPersonNumber = null;
                // Several matches are not rejected. The first one is taken, in the order the DAO
                // calls returned them.
                if (foundPersons.Count >= 1)
                {

                    // The method returns the person's Number, not the Id. The item DAOs below are
                    // queried with it.
                    FoundPersonNumber = foundPersons.First().Number;
                }
                return FoundPersonNumber;
            }
        }
        #endregion

        #region Создание запроса на информацию ЕПГУ

        /// <summary>
        /// Creates the answer file for an attraction request and returns the Id of the saved
        /// photocopy. One of three templates is used: the representative print form, a table of
        /// attractions, or a "none found" answer. Any failure surfaces as an exception whose
        /// message includes the full inner message.
        /// </summary>
        public long CreateRequestInfoAttraction(long id, string pguId, Int64 currentInspectorateId, Inspector currentInspector)
        {
            using (UnitOfWork uow = new UnitOfWork(false))
            {
                try
                {
                    // yesterdayBegin is exactly 24 hours before now and is only printed as a day.
                    // yesterdayEnd is midnight at the start of today and is the exclusive cutoff.
                    // A call at 14:30 on day D prints D-1, and it drops an item registered at
                    // 09:00 on D while keeping one registered on D-1.
                    DateTime yesterdayBegin = DateTime.Now.AddDays(-1);
                    DateTime curdateTime = DateTime.Now;
                    DateTime yesterdayEnd = new DateTime(curdateTime.Year, curdateTime.Month, curdateTime.Day, 0,0,0);
                    EPGUAttractionStatement statement = new EPGUAttractionStatementDAO(uow).GetById(id);
                    Int64? FoundPersonNumber = null;
                    // IsArbitrationManager is an int compared with ArbitrationTypes here, while
                    // the car statement uses a boolean.
                    if (statement.IsArbitrationManager == (int)ArbitrationTypes.Empowered)
                    {
                        // A representative's requisites are searched as a physical person whenever
                        // DebtorType is not exactly "ЮРИДИЧЕСКОЕ ЛИЦО", and that includes a null
                        // DebtorType.
                        FoundPersonNumber = FoundPersonNumberByRequisites(statement.DebtorType != "ЮРИДИЧЕСКОЕ ЛИЦО", statement.EmpoweredFirstname, statement.EmpoweredSurname, statement.EmpoweredBirthDate, statement.EmpoweredIdentityDocumentType, statement.EmpoweredIdentityDocumentNumber, statement.EmpoweredJuridicalInn, currentInspectorateId);
                    }
                    else if (statement.IsArbitrationManager == (int)ArbitrationTypes.Debtor || statement.IsArbitrationManager == null)
                    {
                        // A debtor, or a null type, is searched by the applicant's own physical or
                        // juridical requisites, chosen by IsPhysical.
                        FoundPersonNumber = FoundPersonNumberByRequisites(statement.IsPhysical, statement.PhysicalFirstname, statement.PhysicalSurname, statement.PhysicalBirthDate, statement.PhysicalIdentityDocumentType, statement.PhysicalIdentityDocumentNumber, statement.JuridicalInn, currentInspectorateId);
                    }

                    AttractionViewDAO attractionViewDAO = new AttractionViewDAO(uow);
                    List<AttractionView> attractions = new List<AttractionView>();
                    // Any other IsArbitrationManager value, EmpoweredPrintForm included, leaves
                    // the number null. The list then stays empty and no query is made.
                    if (FoundPersonNumber != null)
                    {
                        attractions = attractionViewDAO.Get((long)FoundPersonNumber, false, null);
                    }
                    // Items registered today or later are removed, so the answer reflects the
                    // state at the end of the previous day.
                    attractions = attractions.Where(x => x.RegistrationDate < yesterdayEnd).ToList();
                    // если от арбитражного управляющего распечатка по форме
                    if (statement.IsArbitrationManager == (int)ArbitrationTypes.EmpoweredPrintForm)
                    {
                        // The print-form case returns before the count is checked. It uses the
                        // table template but clears the table placeholder with an empty string
                        // instead of filling rows. Errors here are wrapped only by the outer
                        // catch.
                        object objWord = null;
                        Object objDoc = null;
                        objWord = Common.PrintHelper.PrintHtmlHelper.OpenWorkbook();
                        objDoc = Common.PrintHelper.PrintHtmlHelper.GetDoc(PrintTypeConsts.Print63RequestInfoAttraction, ref objWord);
                        CommonFillRequestInfoAnswerAttraction(statement, objDoc, objWord, yesterdayBegin, currentInspector);
                        Common.PrintHelper.PrintHtmlHelper.SetTemplate(objDoc, objWord, "ТаблицаАттракционов", string.Empty);
                        // A null photocopy Id makes a new file record. The object type matches the
                        // one GetEPGUPhotocopyRequestInfo composes for AttractionRequestInfo, so
                        // that lookup can find this file later.
                        return EPGUPhotocopySaveFileBLL.SaveEPGUFile(Common.PrintHelper.PrintHtmlHelper.GetBytesDoc(objWord), id, "EPGUAttractionStatement" + EPGUPhotocopyTypeConsts.RequestInfo, null, pguId,null).Id;
                    }
                    //если есть аттракционы
                    if (attractions.Count > 0)
                    {
                        try
                        {
                            object objWord = null;
                            Object objDoc = null;
                            objWord = Common.PrintHelper.PrintHtmlHelper.OpenWorkbook();
                            objDoc = Common.PrintHelper.PrintHtmlHelper.GetDoc(PrintTypeConsts.Print63RequestInfoAttraction, ref objWord);
                            CommonFillRequestInfoAnswerAttraction(statement, objDoc, objWord, yesterdayBegin, currentInspector);
                            // One row per attraction and five columns. The row and column counts
                            // passed to SetTableTR below must match these dimensions.
                            string[,] tRAll = new string[attractions.Count, 5];
                            int numberTR = 0;
                            foreach (AttractionView attraction in attractions)
                            {
                                // The cell order is plate, issue year, mark, registration date,
                                // deregistration date. A null year gives a null cell, and a null
                                // date is formatted by string.Format into empty text.
                                string[] tR = new string[] { attraction.IssuedGRZ, attraction.IssueYear != null ? attraction.IssueYear.ToString() : null, attraction.AttractionMark , string.Format("{0:dd.MM.yyyy}", attraction.RegistrationDate),   
                                        string.Format("{0:dd.MM.yyyy}", attraction.DeregistrationDate)};
                                for (int numberTD = 0; numberTD < 5; numberTD++)
                                {
                                    tRAll[numberTR, numberTD] = tR[numberTD];
                                }
                                numberTR++;
                            }
                            // The rows fill the table found by the "ТаблицаАттракционов"
                            // placeholder in the document.
                            Common.PrintHelper.PrintHtmlHelper.SetTableTR(objDoc, objWord, "ТаблицаАттракционов", tRAll, attractions.Count, 5);
                            return EPGUPhotocopySaveFileBLL.SaveEPGUFile(Common.PrintHelper.PrintHtmlHelper.GetBytesDoc(objWord), id, "EPGUAttractionStatement" + EPGUPhotocopyTypeConsts.RequestInfo, null, pguId,null).Id;
                        }
                        catch (Exception ex)
                        {
                            // This message is wrapped again by the outer catch, so callers see two
                            // levels, and the outer message already holds the full inner text.
                            throw new Exception("Ошибка при получении заполненого шаблона ответа по справке об аттракционах! ", ex);
                        }
                    }
                    //если аттракционов нет
                    else
                    {
                        try
                        {
                            object objWord = null;
                            Object objDoc = null;
                            objWord = Common.PrintHelper.PrintHtmlHelper.OpenWorkbook();
                            // The "none found" template has no table, so only the common fields
                            // are filled.
                            objDoc = Common.PrintHelper.PrintHtmlHelper.GetDoc(PrintTypeConsts.Print63RequestInfoAttractionEmpty, ref objWord);
                            CommonFillRequestInfoAnswerAttraction(statement, objDoc, objWord, yesterdayBegin, currentInspector);
                            return EPGUPhotocopySaveFileBLL.SaveEPGUFile(Common.PrintHelper.PrintHtmlHelper.GetBytesDoc(objWord), id, "EPGUAttractionStatement" + EPGUPhotocopyTypeConsts.RequestInfo, null, pguId,null).Id;
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Ошибка при получении заполненого шаблона ответа по справке об отсутствии аттракционов! ", ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Every failure, including the inner ones that were already wrapped, ends
                    // here. ExceptionHelper.GetFullMessage puts the inner message chain into the
                    // text.
                    throw new Exception("Не удалось сохранить ссылку к файлу решения! " + ExceptionHelper.GetFullMessage(ex), ex);
                }
            }
        }
        /// <summary>
        /// The same flow as the attraction answer, for vehicles. There is no print-form branch, the
        /// table has eight columns, and the choice between representative and own requisites rests
        /// on a boolean.
        /// </summary>
        public long CreateRequestInfoCarRegistration(long id, string pguId, Int64 currentInspectorateId, Inspector currentInspector)
        {
            using (UnitOfWork uow = new UnitOfWork(false))
            {
                try
                {
                    DateTime yesterdayBegin = DateTime.Now.AddDays(-1);
                    DateTime curdateTime = DateTime.Now;
                    DateTime yesterdayEnd = new DateTime(curdateTime.Year, curdateTime.Month, curdateTime.Day, 0, 0, 0);
                    EPGUCarRegistrationStatement statement = new EPGUCarRegistrationStatementDAO(uow).GetById(id);
                    CarViewDAO carViewDAO = new CarViewDAO(uow);
                    Int64? FoundPersonNumber = null;
                    // Only a true value selects the representative's requisites. False goes to the
                    // applicant's own requisites, and so does a null value if the property is
                    // nullable.
                    if (statement.IsArbitrationManager == true)
                    {
                        FoundPersonNumber = FoundPersonNumberByRequisites(statement.DebtorType != "ЮРИДИЧЕСКОЕ ЛИЦО", statement.EmpoweredFirstname, statement.EmpoweredSurname, statement.EmpoweredBirthDate, statement.EmpoweredIdentityDocumentType, statement.EmpoweredIdentityDocumentNumber, statement.EmpoweredJuridicalInn, currentInspectorateId);
                    }
                    else
                    {
                        FoundPersonNumber = FoundPersonNumberByRequisites(statement.IsPhysical, statement.PhysicalFirstname, statement.PhysicalSurname, statement.PhysicalBirthDate, statement.PhysicalIdentityDocumentType, statement.PhysicalIdentityDocumentNumber, statement.JuridicalInn, currentInspectorateId);
                    }
                    List<CarView> cars = new List<CarView>();
                    // When no person is found, the list stays empty and the "no vehicles" template
                    // is produced.
                    if (FoundPersonNumber != null)
                    {
                        cars = carViewDAO.Get((long)FoundPersonNumber, false, null, -1);
                    }
                    // The same before-today cutoff as for attractions.
                    cars = cars.Where(x => x.RegistrationDate < yesterdayEnd).ToList();
                    //если есть машины
                    if (cars.Count > 0)
                    {
                        try
                        {
                            object objWord = null;
                            Object objDoc = null;
                            objWord = Common.PrintHelper.PrintHtmlHelper.OpenWorkbook();
                            objDoc = Common.PrintHelper.PrintHtmlHelper.GetDoc(PrintTypeConsts.Print63RequestInfoCar, ref objWord);
                            CommonFillRequestInfoAnswerRegistration(statement, objDoc, objWord, yesterdayBegin, currentInspector);
                            // One row per vehicle and eight columns. The counts given to
                            // SetTableTR must agree with these dimensions.
                            string[,] tRAll = new string[cars.Count, 8];
                            int numberTR = 0;
                            foreach (CarView car in cars)
                            {
                                // The cell order is plate, mark, name, work number, issue year,
                                // person name, registration date, deregistration date. A null year
                                // gives a null cell, and a null date gives empty text.
                                string[] tR = new string[] { car.IssuedGrz, car.Mark, car.CarName, car.WorkNumber, car.IssueYear != null ? car.IssueYear.ToString() : null, car.PersonName, 
                                    string.Format("{0:dd.MM.yyyy}", car.RegistrationDate), string.Format("{0:dd.MM.yyyy}", car.DeregistrationDate)};
                                for (int numberTD = 0; numberTD < 8; numberTD++)
                                {
                                    tRAll[numberTR, numberTD] = tR[numberTD];
                                }
                                numberTR++;
                            }
                            Common.PrintHelper.PrintHtmlHelper.SetTableTR(objDoc, objWord, "ТаблицаМашин", tRAll, cars.Count, 8);
                            // The object type matches the one GetEPGUPhotocopyRequestInfo composes
                            // for CarRequestInfo.
                            return EPGUPhotocopySaveFileBLL.SaveEPGUFile(Common.PrintHelper.PrintHtmlHelper.GetBytesDoc(objWord), id, "EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.RequestInfo, null, pguId,null).Id;
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Ошибка при получении заполненого шаблона ответа по справке о машинах! ", ex);
                        }
                    }
                    //если машин нет
                    else
                    {
                        try
                        {
                            object objWord = null;
                            Object objDoc = null;
                            objWord = Common.PrintHelper.PrintHtmlHelper.OpenWorkbook();
                            // The empty template has no vehicle table, so only the common fields
                            // are set.
                            objDoc = Common.PrintHelper.PrintHtmlHelper.GetDoc(PrintTypeConsts.Print63RequestInfoCarEmpty, ref objWord);
                            CommonFillRequestInfoAnswerRegistration(statement, objDoc, objWord, yesterdayBegin, currentInspector);
                            return EPGUPhotocopySaveFileBLL.SaveEPGUFile(Common.PrintHelper.PrintHtmlHelper.GetBytesDoc(objWord), id, "EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.RequestInfo, null, pguId,null).Id;
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Ошибка при получении заполненого шаблона ответа по справке об отсутствии машин! ", ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // As in the attraction flow, inner failures arrive here already wrapped once
                    // and are wrapped a second time.
                    throw new Exception("Не удалось сохранить ссылку к файлу решения! " + ExceptionHelper.GetFullMessage(ex), ex);
                }
            }
        }
        #endregion

        #region Заполнение общих полей
        /// <summary>
        /// Заполнение общих полей ответа на запрос о наличии аттракционов
        /// </summary>
        /// <param name="statement">Запрос</param>
        /// <param name="doc">Документ</param>
        /// <param name="word">Рабочая книга</param>
        /// <param name="yesterday">Дата, на которую дается ответ</param>
        /// <param name="inspector">Инспектор</param>
        public void CommonFillRequestInfoAnswerAttraction(EPGUAttractionStatement statement, Object doc, Object word, DateTime yesterday, Inspector inspector)
        {
            // Both the Empowered and EmpoweredPrintForm statements print the representative's
            // data. This includes the print form, which did no person search. Any other value
            // prints the applicant's own data.
            if (statement.IsArbitrationManager == (int)ArbitrationTypes.Empowered || statement.IsArbitrationManager == (int)ArbitrationTypes.EmpoweredPrintForm)
            {
                // Any DebtorType other than the exact literal, including null, is printed as a
                // physical person.
                if (statement.DebtorType != "ЮРИДИЧЕСКОЕ ЛИЦО")
                {
                    // The middle name is added with its space only when it is non-empty. Surname S
                    // and first name F give "S F", and adding middle name M gives "S F M".
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Наименование", statement.EmpoweredSurname + " " + statement.EmpoweredFirstname + (string.IsNullOrEmpty(statement.EmpoweredMiddlename) ? "" : " " + statement.EmpoweredMiddlename));
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Адрес", statement.EmpoweredAddressString);
                    // A null birth date still prints the "д.р. " prefix with nothing after it.
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаРожденияФЛ", string.Format("д.р. {0:dd.MM.yyyy}", statement.EmpoweredBirthDate));
                    // Each branch sets both "ДатаРожденияФЛ" and "ИННЮЛ" and blanks the one that
                    // does not apply, so neither placeholder is left unfilled in the output.
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ИННЮЛ", string.Empty);
                }
                else
                {
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Наименование", statement.EmpoweredJuridicalName);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Адрес", statement.EmpoweredJuridicalAddressString);
                    // The "ИНН " prefix is always added. A null INN prints the prefix alone.
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ИННЮЛ", "ИНН " + statement.EmpoweredJuridicalInn);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаРожденияФЛ", string.Empty);
                }
            }
            else
            {
                // IsPhysical decides between the person and legal-entity layouts for the
                // applicant's own data.
                if (statement.IsPhysical)
                {
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Наименование", statement.PhysicalSurname + " " + statement.PhysicalFirstname + (string.IsNullOrEmpty(statement.PhysicalMiddlename) ? "" : " " + statement.PhysicalMiddlename));
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Адрес", statement.PhysicalAddressString);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаРожденияФЛ", string.Format("д.р. {0:dd.MM.yyyy}", statement.PhysicalBirthDate));
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ИННЮЛ", string.Empty);
                }
                else
                {
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Наименование", statement.JuridicalName);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Адрес", statement.JuridicalAddressString);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ИННЮЛ", "ИНН " + statement.JuridicalInn);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаРожденияФЛ", string.Empty);
                }
            }
            // Only the day part of the date is printed. The creation flows pass a moment exactly
            // 24 hours before the call, which gives the previous calendar day.
            Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаВчера", string.Format("{0:dd.MM.yyyy}", yesterday));
            Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Должность", inspector.Post);
            // The inspector must not be null, because Post and InitialsName are read from it
            // directly.
            Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Инспектор", inspector.InitialsName);
        }
        /// <summary>
        /// Заполнение общих полей ответа на запрос о наличии машин
        /// </summary>
        /// <param name="statement">Запрос</param>
        /// <param name="doc">Документ</param>
        /// <param name="word">Рабочая книга</param>
        /// <param name="yesterday">Дата, на которую дается ответ</param>
        /// <param name="inspector">Инспектор</param>
        public void CommonFillRequestInfoAnswerRegistration(EPGUCarRegistrationStatement statement, Object doc, Object word, DateTime yesterday, Inspector inspector)
        {
            // The mapping is the same as for attraction answers, but it is selected by the boolean
            // flag. There is no separate print-form type here.
            if (statement.IsArbitrationManager == true)
            {
                // As for attractions, a DebtorType other than the exact literal, null included,
                // prints the representative as a physical person.
                if (statement.DebtorType != "ЮРИДИЧЕСКОЕ ЛИЦО")
                {
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Наименование", statement.EmpoweredSurname + " " + statement.EmpoweredFirstname + (string.IsNullOrEmpty(statement.EmpoweredMiddlename) ? "" : " " + statement.EmpoweredMiddlename));
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Адрес", statement.EmpoweredAddressString);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаРожденияФЛ", string.Format("д.р. {0:dd.MM.yyyy}", statement.EmpoweredBirthDate));
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ИННЮЛ", string.Empty);
                }
                else
                {
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Наименование", statement.EmpoweredJuridicalName);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Адрес", statement.EmpoweredJuridicalAddressString);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ИННЮЛ", "ИНН " + statement.EmpoweredJuridicalInn);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаРожденияФЛ", string.Empty);
                }
            }
            else
            {
                // When the flag is not true, the applicant's own data is printed, split by
                // IsPhysical.
                if (statement.IsPhysical)
                {
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Наименование", statement.PhysicalSurname + " " + statement.PhysicalFirstname + (string.IsNullOrEmpty(statement.PhysicalMiddlename) ? "" : " " + statement.PhysicalMiddlename));
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Адрес", statement.PhysicalAddressString);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаРожденияФЛ", string.Format("д.р. {0:dd.MM.yyyy}", statement.PhysicalBirthDate));
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ИННЮЛ", string.Empty);
                }
                else
                {
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Наименование", statement.JuridicalName);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Адрес", statement.JuridicalAddressString);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ИННЮЛ", "ИНН " + statement.JuridicalInn);
                    Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаРожденияФЛ", string.Empty);
                }
            }
            // These footer fields are filled last in both answer types, whichever branch ran
            // above.
            Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "ДатаВчера", string.Format("{0:dd.MM.yyyy}", yesterday));
            Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Должность", inspector.Post);
            Common.PrintHelper.PrintHtmlHelper.SetTemplate(doc, word, "Инспектор", inspector.InitialsName);

        }
        #endregion
    }
}
