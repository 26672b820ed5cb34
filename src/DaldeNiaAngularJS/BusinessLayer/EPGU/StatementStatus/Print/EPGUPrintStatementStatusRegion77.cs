/*
 * Produces decision documents for EPGU statements and stores them as photocopy records linked to
 * the statement. PrintAnswer loads the status type and the statement for service group 1, 2, 4 or
 * 11, and the matching per-kind method chooses a positive, refusal or refusal-in-receiving
 * document from the status type and the decision ids already set. Each document comes from a
 * static builder that opens an HTML template through PrintHtmlHelper, fills its placeholders and
 * returns the bytes. SaveAnswer then stores those bytes under an object type suffixed as positive
 * or negative, and the returned id goes into PositiveDecision_Id or NegativeDecision_Id. The
 * ...InPDF methods later re-read stored files, convert any that are not yet "pdf" with the given
 * signature field, and return the records with their bytes. The class holds no state of its own:
 * each step opens its own UnitOfWork or reads Current, and each layer wraps failures in a new
 * Exception that keeps the original as its inner exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.BLL.EPGU;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.BLL.Common.PrintHelper;
using IS.DaldeNia.BLL.Common.Parsers;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.BLL;
using IS.DaldeNia.DAL.Attraction;

namespace DaldeNiaAngularJS.BusinessLayer.EPGU.StatementStatus.Print
{
    /// <summary>
    /// The class has no fields, so instances are interchangeable. Instance methods load data,
    /// decide what to print and save the results. The public static builders only fill a template
    /// and return bytes, so other code can call them without saving anything.
    /// </summary>
    public class EPGUPrintStatementStatusRegion77
    {
        /// <summary>
        /// Entry point for printing a decision when a statement gets a new status. The status type
        /// is read first because every per-kind method decides on its Code and PrefixCode. Only
        /// service groups 1, 4, 2 and 11 are dispatched. Any other group reaches the save call
        /// without printing anything.
        /// </summary>
        public void PrintAnswer(EPGUStatementView statementView, EPGUStatementStatus status)
        {
            try
            {
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    // status.StatusCode is nullable. Reading Value when it has no value throws
                    // InvalidOperationException, which the catch below wraps like any other
                    // failure.
                    var statusType = new EPGUStatementStatusTypeDAO(unitOfWork).GetById(status.StatusCode.Value);
                    // Each branch loads the statement through this same unitOfWork, so the
                    // decision ids the helpers set on it are pending changes of this unit of work.
                    if (statementView.ServiceGroup == 1)
                    {
                        EPGUCarRegistrationStatement carRegistrationStatement = new EPGUCarRegistrationStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        PrintAnswerCar(carRegistrationStatement, status, statusType);
                    }
                    else if (statementView.ServiceGroup == 4)
                    {
                        EPGUCertificateIssueStatement certificateIssueStatement = new EPGUCertificateIssueStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        PrintAnswerCertificate(certificateIssueStatement, status, statusType);
                    }
                    else if (statementView.ServiceGroup == 2)
                    {
                        EPGUCarCheckupStatement epguCarCheckupStatement = new EPGUCarCheckupStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        PrintAnswerCheckup(epguCarCheckupStatement, status, statusType);
                    }
                    else if (statementView.ServiceGroup == 11)
                    {
                        EPGUAttractionStatement epguAttractionStatement = new EPGUAttractionStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        PrintAnswerAttraction(epguAttractionStatement, status, statusType);
                    }
                    // Runs after the branch so that the decision ids assigned inside the per-kind
                    // methods are written in one save. If it ran before the print, the new ids
                    // would not be part of the save.
                    unitOfWork.SaveChangesWithoutCheck();
                }
            }
            catch (Exception ex)
            {
                // Exceptions nest one level per layer. For example, a template failure in a
                // positive car decision passes through PrintAnswerPositiveMoscowCommon,
                // PrintAnswerPositive, PrintAnswerCarPositiveDecision, PrintAnswerCar and this
                // catch, so the root cause sits five InnerException levels down.
                throw new Exception("Ошибка при печати решения! ", ex);
            }
        }

        /// <summary>
        /// Each of these three predicates needs both the numeric Code and PrefixCode "C". A status
        /// with Code 1086 but another prefix does not match here and falls to the final else branch
        /// of the callers.
        /// </summary>
        private bool IsPartialStatusWithPrefix(EPGUStatementStatusType statusType)
        {
            return (statusType.Code == 1086 && statusType.PrefixCode == "C");
        }
        private bool IsServiceProvidedStatusWithPrefix(EPGUStatementStatusType statusType)
        {
            return (statusType.Code == 1075 && statusType.PrefixCode == "C");
        }
        private bool IsRefusalStatusWithPrefix(EPGUStatementStatusType statusType)
        {
            return (statusType.Code == 1030 && statusType.PrefixCode == "C");
        }

        /// <summary>
        /// Chooses which decisions to print for a car registration statement. For the status
        /// IsServiceProvidedStatusWithPrefix matches, it prints a positive decision. For the
        /// IsPartialStatusWithPrefix status it prints whichever of the positive and negative
        /// decisions is still missing. For any other status it prints one negative decision, either
        /// the in-receiving or the service refusal kind. Existing decision ids stop a reprint, so
        /// calling this again with the same status adds no new files.
        /// </summary>
        private void PrintAnswerCar(EPGUCarRegistrationStatement registrationStatement, EPGUStatementStatus status, EPGUStatementStatusType statusType)
        {
            try
            {
                string typeIdentityDocumentName = string.Empty;
                // The identity document type name is looked up only for a physical person whose
                // document type code is set. Otherwise it stays empty. When GetByCode finds
                // nothing, the null-conditional access makes the name null rather than empty.
                if (registrationStatement.IsPhysical)
                {
                    if (registrationStatement.PhysicalIdentityDocumentType.HasValue)
                    {
                        // A separate unit of work is opened only for this dictionary lookup and
                        // disposed right away. It is not the one that loaded the statement.
                        using (UnitOfWork unitOfWork = new UnitOfWork(false))
                        {
                            typeIdentityDocumentName = new IdentityDocumentTypeDAO(unitOfWork).GetByCode(registrationStatement.PhysicalIdentityDocumentType.Value)?.Name;
                        }
                    }
                }

                // Prints a positive decision only if neither decision exists yet. A statement that
                // already holds a negative decision gets no positive one added through this
                // branch.
                if (IsServiceProvidedStatusWithPrefix(statusType))
                {
                    if (!registrationStatement.PositiveDecision_Id.HasValue && !registrationStatement.NegativeDecision_Id.HasValue)
                    {
                        registrationStatement.PositiveDecision_Id = PrintAnswerCarPositiveDecision(registrationStatement, status, typeIdentityDocumentName);
                    }
                }
                else if (IsPartialStatusWithPrefix(statusType))
                {
                    // The two checks are independent. For example, with PositiveDecision_Id
                    // already 42 and NegativeDecision_Id null, only the negative decision is
                    // printed and 42 is kept. With both null, both files are created in turn.
                    if (!registrationStatement.PositiveDecision_Id.HasValue)
                    {
                        registrationStatement.PositiveDecision_Id = PrintAnswerCarPositiveDecision(registrationStatement, status, typeIdentityDocumentName);
                    }
                    if (!registrationStatement.NegativeDecision_Id.HasValue)
                    {
                        // Clearing Note empties the CAUSE placeholder in the negative document
                        // printed next. Note is not restored afterwards, so the status object
                        // passed in keeps the empty Note after this call.
                        status.Note = string.Empty;
                        registrationStatement.NegativeDecision_Id = PrintAnswerCarNegativeDecision(registrationStatement, status, typeIdentityDocumentName);
                    }
                }
                else
                {
                    // This branch is skipped once either decision exists, so a later status of
                    // this kind does not replace an earlier decision.
                    if (!registrationStatement.PositiveDecision_Id.HasValue && !registrationStatement.NegativeDecision_Id.HasValue)
                    {
                        // The status matched by IsRefusalStatusWithPrefix selects the in-receiving
                        // refusal template. Every other status not handled above, including
                        // unknown ones, gets the service refusal template.
                        if (IsRefusalStatusWithPrefix(statusType))
                        {
                            registrationStatement.NegativeDecision_Id = PrintAnswerCarInReceivingNegativeDecision(registrationStatement, status, typeIdentityDocumentName);
                        }
                        else
                        {
                            registrationStatement.NegativeDecision_Id = PrintAnswerCarNegativeDecision(registrationStatement, status, typeIdentityDocumentName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при печати решения по заявлению на регистрацию! ", ex);
            }
        }

        /// <summary>
        /// Builds the document with the shared PrintAnswerPositive, which also serves the
        /// certificate and checkup kinds. It passes the inspectorate from Current, whose address
        /// fills INSPECTORATEADDRESS. The bytes are saved with isPositive true, and the new
        /// photocopy Id is returned for PositiveDecision_Id.
        /// </summary>
        private long PrintAnswerCarPositiveDecision(EPGUCarRegistrationStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerPositive(statement, status, Current.Inspectorate, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUCarRegistrationStatement", true).Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати Положительного решения в оказании услуги по Регистрации! ", ex);
            }
        }

        /// <summary>
        /// The in-receiving refusal is saved with the default isPositive false. It therefore gets
        /// the same negative suffix and fills the same NegativeDecision_Id slot as an ordinary
        /// refusal.
        /// </summary>
        private long PrintAnswerCarInReceivingNegativeDecision(EPGUCarRegistrationStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerNegativeCarInReceivingDocuments(statement, status, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUCarRegistrationStatement").Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати решения Отказа в приеме документов по услуге Регистрация! ", ex);
            }
        }

        /// <summary>
        /// Service refusal: fills the refusal template and saves it as a negative decision. The
        /// photocopy Id is returned for NegativeDecision_Id.
        /// </summary>
        private long PrintAnswerCarNegativeDecision(EPGUCarRegistrationStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerNegativeCar(statement, status, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUCarRegistrationStatement").Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати решения Отказа в оказании услуги по Регистрации! ", ex);
            }
        }

        /// <summary>
        /// Builder for the car in-receiving refusal. The steps must run in this order: OpenWorkbook
        /// creates the word object, GetDoc loads the template into it, the common filler sets the
        /// placeholders, and only then are the bytes read. Nothing is saved here.
        /// </summary>
        public static byte[] PrintAnswerNegativeCarInReceivingDocuments(EPGUCarRegistrationStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                // word is passed by ref, so GetDoc is allowed to assign it. The filler and
                // GetBytesDoc must use the variable as it stands after this call.
                doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print77NoticeOfFailureInReceivingDocumentsCarHtml, ref word);
                return PrintAnswerCarNegativeInReceivingDocumentsMoscowCommon(word, doc, statement, status, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона решения Отказа в оказани услуги Регистрации! ", ex);
            }
        }

        /// <summary>
        /// Fills the in-receiving refusal template. Unlike the car service refusal filler, it also
        /// sets PERSONADDRESS and STATEMENTDATE. A placeholder the template lacks, or a value left
        /// unset, follows whatever SetTemplate does with it.
        /// </summary>
        private static byte[] PrintAnswerCarNegativeInReceivingDocumentsMoscowCommon(object word, object doc, EPGUCarRegistrationStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                PrintHtmlHelper.SetTemplate(doc, word, "PERSONADDRESS", GetAddress(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "STATEMENTDATE", statement.StatementDate);
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                // STATUSNOTE takes AdditionalNote through SetTemplateAddStartNewLine, while CAUSE
                // above takes Note through plain SetTemplate. The two notes go to different
                // placeholders.
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);

                // The bytes are read from word, not from doc. doc serves only as the target for
                // the placeholder calls.
                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона решения Отказа в оказани услуги Регистрации! ", ex);
            }
        }

        /// <summary>
        /// Builder for the car service refusal. It follows the same open, load, fill and read order
        /// as the in-receiving builder, but uses the service refusal template.
        /// </summary>
        public static byte[] PrintAnswerNegativeCar(EPGUCarRegistrationStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print77NoticeOfFailureCarHtml, ref word);
                return PrintAnswerCarNegativeMoscowCommon(word, doc, statement, status, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона решения Отказа в оказани услуги Регистрации! ", ex);
            }
        }

        /// <summary>
        /// Unlike the in-receiving filler, this one sets no PERSONADDRESS or STATEMENTDATE. CAUSE
        /// shows Note, which PrintAnswerCar empties for the partial case.
        /// </summary>
        private static byte[] PrintAnswerCarNegativeMoscowCommon(object word, object doc, EPGUCarRegistrationStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона решения Отказа в оказани услуги Регистрации! ", ex);
            }
        }

        /// <summary>
        /// The certificate kind uses a single guard: nothing is printed once either decision id
        /// exists. There is no separate branch for the IsPartialStatusWithPrefix status. That
        /// status, like any status other than the two matched below, produces a service refusal.
        /// For example, status code 1086 with prefix "C" and no ids yet prints a negative decision
        /// only.
        /// </summary>
        private void PrintAnswerCertificate(EPGUCertificateIssueStatement epguCertificateIssueStatement, EPGUStatementStatus status, EPGUStatementStatusType statusType)
        {
            try
            {
                string typeIdentityDocumentName = string.Empty;
                if (epguCertificateIssueStatement.IsPhysical)
                {
                    if (epguCertificateIssueStatement.PhysicalIdentityDocumentType.HasValue)
                    {
                        using (UnitOfWork unitOfWork = new UnitOfWork(false))
                        {
                            typeIdentityDocumentName = new IdentityDocumentTypeDAO(unitOfWork).GetByCode(epguCertificateIssueStatement.PhysicalIdentityDocumentType.Value)?.Name;
                        }
                    }
                }

                // Both ids must be empty. A certificate statement therefore ends up with at most
                // one decision from this method.
                if (!epguCertificateIssueStatement.PositiveDecision_Id.HasValue && !epguCertificateIssueStatement.NegativeDecision_Id.HasValue)
                {
                    if (IsServiceProvidedStatusWithPrefix(statusType))
                    {
                        epguCertificateIssueStatement.PositiveDecision_Id = PrintAnswerCertificatePositiveDecision(epguCertificateIssueStatement, status, typeIdentityDocumentName);
                    }
                    else if (IsRefusalStatusWithPrefix(statusType))
                    {
                        epguCertificateIssueStatement.NegativeDecision_Id = PrintAnswerCertificateInReceivingNegativeDecision(epguCertificateIssueStatement, status, typeIdentityDocumentName);
                    }
                    else
                    {
                        epguCertificateIssueStatement.NegativeDecision_Id = PrintAnswerCertificateNegativeDecision(epguCertificateIssueStatement, status, typeIdentityDocumentName);

                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при печати решения по заявлению на удостоверение! ", ex);
            }
        }

        /// <summary>
        /// Uses the shared PrintAnswerPositive. Its partial template switch is still possible if
        /// the status Code is 1086, even though PrintAnswerCertificate only calls this for the
        /// service-provided status.
        /// </summary>
        private long PrintAnswerCertificatePositiveDecision(EPGUCertificateIssueStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerPositive(statement, status, Current.Inspectorate, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUCertificateIssueStatement", true).Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати Положительного решения в оказании услуги по  УТМ! ", ex);
            }
        }

        /// <summary>
        /// Service refusal for a certificate statement, saved with the negative suffix under the
        /// certificate object type.
        /// </summary>
        private long PrintAnswerCertificateNegativeDecision(EPGUCertificateIssueStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerNegativeCertificate(statement, status, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUCertificateIssueStatement").Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати решения Отказа в оказании услуги по УТМ! ", ex);
            }
        }

        /// <summary>
        /// In-receiving refusal for a certificate statement. It is saved as a negative decision,
        /// exactly like a service refusal.
        /// </summary>
        private long PrintAnswerCertificateInReceivingNegativeDecision(EPGUCertificateIssueStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerNegativeDecisionCertificateInReceiving(statement, status, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUCertificateIssueStatement").Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати решения Отказа в приеме документов по услуге УТМ! ", ex);
            }
        }

        /// <summary>
        /// Builder for the certificate in-receiving refusal. It opens the workbook, loads the
        /// template, fills it and returns the bytes without saving.
        /// </summary>
        public static byte[] PrintAnswerNegativeDecisionCertificateInReceiving(EPGUCertificateIssueStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print77NoticeOfFailureInReceivingDocumentsCertificateHtml, ref word);
                return PrintAnswerCertificateInReceivingNegativeMoscowCommon(word, doc, statement, status, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона решения Отказа в приеме документов УТМ! ", ex);
            }
        }

        /// <summary>
        /// The certificate fillers set neither PERSONADDRESS nor STATEMENTDATE. They fill NUMBER
        /// first, and the order of the placeholder calls has no effect on the result beyond each
        /// key being set once.
        /// </summary>
        private static byte[] PrintAnswerCertificateInReceivingNegativeMoscowCommon(object word, object doc, EPGUCertificateIssueStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);
                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона решения Отказа в приеме документов УТМ! ", ex);
            }
        }

        /// <summary>
        /// Builder for the certificate service refusal template. Its steps match the in-receiving
        /// builder.
        /// </summary>
        public static byte[] PrintAnswerNegativeCertificate(EPGUCertificateIssueStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print77NoticeOfFailureCertificateHtml, ref word);
                return PrintAnswerCertificateNegativeMoscowCommon(word, doc, statement, status, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона решения Отказа в оказани услуги УТМ! ", ex);
            }
        }

        /// <summary>
        /// The placeholder set is identical to the certificate in-receiving filler; only the
        /// template loaded by the caller differs.
        /// </summary>
        private static byte[] PrintAnswerCertificateNegativeMoscowCommon(object word, object doc, EPGUCertificateIssueStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);
                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона решения Отказа в оказани услуги УТМ! ", ex);
            }
        }

        /// <summary>
        /// Uses the same decision rules as PrintAnswerCar. The difference is the partial case,
        /// where Note is restored after the negative print instead of being left empty.
        /// </summary>
        private void PrintAnswerCheckup(EPGUCarCheckupStatement carCheckupStatement, EPGUStatementStatus status, EPGUStatementStatusType statusType)
        {
            try
            {
                string typeIdentityDocumentName = string.Empty;
                if (carCheckupStatement.IsPhysical)
                {
                    if (carCheckupStatement.PhysicalIdentityDocumentType.HasValue)
                    {
                        using (UnitOfWork unitOfWork = new UnitOfWork(false))
                        {
                            typeIdentityDocumentName = new IdentityDocumentTypeDAO(unitOfWork).GetByCode(carCheckupStatement.PhysicalIdentityDocumentType.Value)?.Name;
                        }
                    }
                }

                if (IsServiceProvidedStatusWithPrefix(statusType))
                {
                    if (!carCheckupStatement.PositiveDecision_Id.HasValue && !carCheckupStatement.NegativeDecision_Id.HasValue)
                    {
                        carCheckupStatement.PositiveDecision_Id = PrintAnswerCheckupPositiveDecision(carCheckupStatement, status, typeIdentityDocumentName);
                    }
                }
                else if (IsPartialStatusWithPrefix(statusType))
                {
                    if (!carCheckupStatement.PositiveDecision_Id.HasValue)
                    {
                        carCheckupStatement.PositiveDecision_Id = PrintAnswerCheckupPositiveDecision(carCheckupStatement, status, typeIdentityDocumentName);
                    }
                    if (!carCheckupStatement.NegativeDecision_Id.HasValue)
                    {
                        // Note is saved, emptied for the print so that CAUSE is blank, and then
                        // put back. The caller's status object keeps its Note. If the print
                        // throws, the restore line is skipped and Note stays empty.
                        string noteTemp = status.Note;
                        status.Note = string.Empty;
                        carCheckupStatement.NegativeDecision_Id = PrintAnswerCheckupNegativeDecision(carCheckupStatement, status, typeIdentityDocumentName);
                        status.Note = noteTemp;
                    }
                }
                else
                {
                    if (!carCheckupStatement.PositiveDecision_Id.HasValue && !carCheckupStatement.NegativeDecision_Id.HasValue)
                    {
                        if (IsRefusalStatusWithPrefix(statusType))
                        {
                            carCheckupStatement.NegativeDecision_Id = PrintAnswerCheckupInReceivingNegativeDecision(carCheckupStatement, status, typeIdentityDocumentName);
                        }
                        else
                        {
                            carCheckupStatement.NegativeDecision_Id = PrintAnswerCheckupNegativeDecision(carCheckupStatement, status, typeIdentityDocumentName);

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при печати решения по заявлению на регистрацию! ", ex);
            }
        }

        /// <summary>
        /// Goes through the shared PrintAnswerPositive. For the partial status that builder adds a
        /// CARS list, which GetCarsStatement builds from checkup cars with a non-zero
        /// CheckupResultConst.
        /// </summary>
        private long PrintAnswerCheckupPositiveDecision(EPGUCarCheckupStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerPositive(statement, status, Current.Inspectorate, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUCarCheckupStatement", true).Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати Положительного решения в оказании услуги по ТО! ", ex);
            }
        }

        /// <summary>
        /// Service refusal for a checkup statement, saved as a negative decision under the checkup
        /// object type.
        /// </summary>
        private long PrintAnswerCheckupNegativeDecision(EPGUCarCheckupStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerNegativeDecisionCheckup(statement, status, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUCarCheckupStatement").Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати решения Отказа в оказании услуги по Регистрации! ", ex);
            }
        }

        /// <summary>
        /// In-receiving refusal for a checkup statement. It shares the NegativeDecision_Id slot and
        /// the negative suffix with the service refusal.
        /// </summary>
        private long PrintAnswerCheckupInReceivingNegativeDecision(EPGUCarCheckupStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerNegativeDecisionCheckupInReceiving(statement, status, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUCarCheckupStatement").Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати решения Отказа в приеме документов по услуге Регистрация! ", ex);
            }
        }


        /// <summary>
        /// Builder for the checkup service refusal template. It returns bytes only.
        /// </summary>
        public static byte[] PrintAnswerNegativeDecisionCheckup(EPGUCarCheckupStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print77NoticeOfFailureCheckupHtml, ref word);
                return PrintAnswerCheckupNegativeDecisionMoscowCommon(word, doc, statement, status, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона решения Отказа в оказани услуги Регистрации! ", ex);
            }
        }

        /// <summary>
        /// Sets the same placeholders as the checkup in-receiving filler, address and statement
        /// date included. Only the template the caller loads differs.
        /// </summary>
        private static byte[] PrintAnswerCheckupNegativeDecisionMoscowCommon(object word, object doc, EPGUCarCheckupStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                PrintHtmlHelper.SetTemplate(doc, word, "PERSONADDRESS", GetAddress(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "STATEMENTDATE", statement.StatementDate);
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);
                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона решения Отказа в оказани услуги Регистрации! ", ex);
            }
        }

        /// <summary>
        /// Builder for the checkup in-receiving refusal template.
        /// </summary>
        public static byte[] PrintAnswerNegativeDecisionCheckupInReceiving(EPGUCarCheckupStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print77NoticeOfFailureInReceivingDocumentsCheckupHtml, ref word);
                return PrintAnswerCheckupInReceivingNegativeDecisionMoscowCommon(word, doc, statement, status, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона решения Отказа в оказани услуги Регистрации! ", ex);
            }
        }

        /// <summary>
        /// The placeholder list matches PrintAnswerCheckupNegativeDecisionMoscowCommon, so a change
        /// to one of these two fillers usually needs the same change in the other.
        /// </summary>
        private static byte[] PrintAnswerCheckupInReceivingNegativeDecisionMoscowCommon(object word, object doc, EPGUCarCheckupStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                PrintHtmlHelper.SetTemplate(doc, word, "PERSONADDRESS", GetAddress(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "STATEMENTDATE", statement.StatementDate);
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);

                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона решения Отказа в оказани услуги Регистрации! ", ex);
            }
        }

        /// <summary>
        /// Uses the same decision rules as PrintAnswerCar, with Note cleared and not restored in
        /// the partial case. Positive decisions use the attraction builder, which picks its
        /// template by ServiceCode rather than by status code.
        /// </summary>
        private void PrintAnswerAttraction(EPGUAttractionStatement attractionStatement, EPGUStatementStatus status, EPGUStatementStatusType statusType)
        {
            try
            {
                string typeIdentityDocumentName = string.Empty;
                if (attractionStatement.IsPhysical)
                {
                    if (attractionStatement.PhysicalIdentityDocumentType.HasValue)
                    {
                        using (UnitOfWork unitOfWork = new UnitOfWork(false))
                        {
                            typeIdentityDocumentName = new IdentityDocumentTypeDAO(unitOfWork).GetByCode(attractionStatement.PhysicalIdentityDocumentType.Value)?.Name;
                        }
                    }
                }
                if (IsServiceProvidedStatusWithPrefix(statusType))
                {
                    if (!attractionStatement.PositiveDecision_Id.HasValue && !attractionStatement.NegativeDecision_Id.HasValue)
                    {
                        attractionStatement.PositiveDecision_Id = PrintAnswerAttractionPositiveDecision(attractionStatement, status, typeIdentityDocumentName);
                    }
                }
                else if (IsPartialStatusWithPrefix(statusType))
                {
                    if (!attractionStatement.PositiveDecision_Id.HasValue)
                    {
                        attractionStatement.PositiveDecision_Id = PrintAnswerAttractionPositiveDecision(attractionStatement, status, typeIdentityDocumentName);
                    }
                    if (!attractionStatement.NegativeDecision_Id.HasValue)
                    {
                        // Empties CAUSE in the negative document printed next. The emptied Note
                        // stays on the status object after the call.
                        status.Note = string.Empty;
                        attractionStatement.NegativeDecision_Id = PrintAnswerAttractionNegativeDecision(attractionStatement, status, typeIdentityDocumentName);
                    }
                }
                else
                {
                    if (!attractionStatement.PositiveDecision_Id.HasValue && !attractionStatement.NegativeDecision_Id.HasValue)
                    {
                        if (IsRefusalStatusWithPrefix(statusType))
                        {
                            attractionStatement.NegativeDecision_Id = PrintAnswerAttractionInReceivingNegativeDecision(attractionStatement, status, typeIdentityDocumentName);
                        }
                        else
                        {
                            attractionStatement.NegativeDecision_Id = PrintAnswerAttractionNegativeDecision(attractionStatement, status, typeIdentityDocumentName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Произошла ошибка при печати решения по заявлению на регистрацию! ", ex);
            }
        }

        /// <summary>
        /// Unlike the other kinds, this goes through PrintAnswerAttractionPositive, so the partial
        /// status gets the ServiceCode template and no CARS list. An unknown ServiceCode throws
        /// before anything is saved, so PositiveDecision_Id stays null.
        /// </summary>
        private long PrintAnswerAttractionPositiveDecision(EPGUAttractionStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerAttractionPositive(statement, status, Current.Inspectorate, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUAttractionStatement", true).Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати Положительного решения в оказании услуги Аттракционы! ", ex);
            }

        }
        /// <summary>
        /// Attraction service refusal, saved as a negative decision under the attraction object
        /// type.
        /// </summary>
        private long PrintAnswerAttractionNegativeDecision(EPGUAttractionStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerAttractionNegative(statement, status, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUAttractionStatement").Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати решения Отказа в оказании услуги по Регистрации! ", ex);
            }
        }

        /// <summary>
        /// Attraction in-receiving refusal. It calls the builder whose name is spelled
        /// PrintAnswerrAttractionInReceivingNegativeDecision.
        /// </summary>
        private long PrintAnswerAttractionInReceivingNegativeDecision(EPGUAttractionStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                byte[] byteArray = PrintAnswerrAttractionInReceivingNegativeDecision(statement, status, typeIdentityDocumentName);
                return SaveAnswer(byteArray, statement, "EPGUAttractionStatement").Id;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати решения Отказа в приеме документов по услуге Регистрация! ", ex);
            }
        }

        /// <summary>
        /// Builds a positive attraction decision. The template is chosen from the statement's
        /// ServiceCode and filled with the attraction details, the inspectorate address and the
        /// service phrase.
        /// </summary>
        public static byte[] PrintAnswerAttractionPositive(EPGUAttractionStatement statement, EPGUStatementStatus status, Inspectorate inspectorate, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                var typeService = string.Empty;
                // Seven ServiceCode values each map to their own template. The string comparison
                // is exact and case-sensitive.
                switch (statement.ServiceCode)
                {
                    case "AttractionRegistration":
                        typeService = PrintTypeConsts.Print77NoticeOfPositiveAttractionRegistrationHtml;
                        break;
                    case "AttractionRegistrationRenew":
                        typeService = PrintTypeConsts.Print77NoticeOfPositiveAttractionRegistrationRenewHtml;
                        break;
                    case "AttractionTempRegistration":
                        typeService = PrintTypeConsts.Print77NoticeOfPositiveAttractionTempRegistrationHtml;
                        break;
                    case "AttractionRegistrationGrzDuplicate":
                        typeService = PrintTypeConsts.Print77NoticeOfPositiveAttractionRegistrationGrzDuplicateHtml;
                        break;
                    case "AttractionRegistrationSvrDuplicate":
                        typeService = PrintTypeConsts.Print77NoticeOfPositiveAttractionRegistrationSvrDuplicateHtml;
                        break;
                    case "AttractionRegistrationInfo":
                        typeService = PrintTypeConsts.Print77NoticeOfPositiveAttractionRegistrationInfoHtml;
                        break;
                    case "AttractionDeregistration":
                        typeService = PrintTypeConsts.Print77NoticeOfPositiveAttractionDeregistrationHtml;
                        break;
                    default:
                        // An unlisted ServiceCode, null included, throws here. The catch below
                        // wraps it, so the caller gets no bytes and no decision is saved.
                        throw new NotSupportedException($"Неизвестный ServiceCode: {statement.ServiceCode}.");
                }
                doc = PrintHtmlHelper.GetDoc(typeService, ref word);
                return PrintAnswerAttractionPositiveMoscowCommon(word, doc, statement, status, inspectorate, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона Положительного решения! ", ex);
            }
        }

        /// <summary>
        /// Fills attraction details, the applicant and the inspectorate. It sets more placeholders
        /// than the shared positive filler, but no CARS list.
        /// </summary>
        private static byte[] PrintAnswerAttractionPositiveMoscowCommon(object word, object doc, EPGUAttractionStatement statement, EPGUStatementStatus status, Inspectorate inspectorate, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                // OGRN defaults to a single space. A non-physical applicant with JuridicalOgrn
                // uses it. Otherwise an IP-group applicant with PhysicalOgrn uses that. A
                // non-physical applicant without JuridicalOgrn still reaches the second check, so
                // when it is in the IP group its PhysicalOgrn is printed.
                var ogrn = " ";
                if (!statement.IsPhysical && !string.IsNullOrEmpty(statement.JuridicalOgrn))
                {
                    ogrn = statement.JuridicalOgrn;
                }
                else if (statement.PhysicalPersonGroup == PhysicalPersonTypeConsts.IP && !string.IsNullOrEmpty(statement.PhysicalOgrn))
                {
                    ogrn = statement.PhysicalOgrn;
                }
                PrintHtmlHelper.SetTemplate(doc, word, "OGRN", ogrn);
                PrintHtmlHelper.SetTemplate(doc, word, "NAME", statement.AttractionMark);
                PrintHtmlHelper.SetTemplate(doc, word, "WORKNUMBER", statement.WorkNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "TYPE", statement.AttractionMarkGroup);
                PrintHtmlHelper.SetTemplate(doc, word, "VIEW", statement.AttractionType);

                // The risk title is looked up in a separate unit of work. When a matching type is
                // found its Code is printed; otherwise the statement's own title text is printed
                // as entered.
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    var potentialBiomechanicalRiskType = new PotentialBiomechanicalRiskTypeDAO(unitOfWork).GetByTitle(statement.PotentialBiomechanicalRisk);
                    if (potentialBiomechanicalRiskType != null)
                    {
                        PrintHtmlHelper.SetTemplate(doc, word, "BiomechanicalRisk", potentialBiomechanicalRiskType.Code);
                    }
                    else
                    {
                        PrintHtmlHelper.SetTemplate(doc, word, "BiomechanicalRisk", statement.PotentialBiomechanicalRisk);
                    }
                }

                PrintHtmlHelper.SetTemplate(doc, word, "InstallationPosition", statement.AttractionInstallationPositionName);
                // A non-blank installation address is printed after RemoveCommas. A blank or
                // whitespace-only address falls back to the landmark text, which is printed
                // without that processing.
                if (!string.IsNullOrWhiteSpace(statement.AttractionInstallationPositionAddress))
                {
                    PrintHtmlHelper.SetTemplate(doc, word, "InstallationPositionAddress", StringParserAdapter.RemoveCommas(statement.AttractionInstallationPositionAddress, true));
                }
                else
                {
                    PrintHtmlHelper.SetTemplate(doc, word, "InstallationPositionAddress", statement.AttractionInstallationPositionAddressLandmark);
                }
                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                // Only this filler formats the date itself as dd.MM.yyyy. The other fillers pass
                // StatementDate unformatted to SetTemplate. If StatementDate is a nullable date
                // without a value, the interpolation yields an empty string.
                PrintHtmlHelper.SetTemplate(doc, word, "STATEMENTDATE", $"{statement.StatementDate:dd.MM.yyyy}");
                // The service phrase comes from the same ServiceCode that chose the template, so
                // on this path it is always one of the seven listed phrases.
                PrintHtmlHelper.SetTemplate(doc, word, "SERVICE", GetServiceStringAttractionMoscow(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "INSPECTORATEADDRESS", StringParserAdapter.RemoveCommas(inspectorate.Address, true));

                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона Положительного решения! ", ex);
            }
        }

        /// <summary>
        /// Builder for the attraction service refusal. It uses a single template for every
        /// ServiceCode, so it does not throw on unknown codes the way the positive builder does.
        /// </summary>
        public static byte[] PrintAnswerAttractionNegative(EPGUAttractionStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print77NoticeOfFailureAttractionHtml, ref word);
                return PrintAnswerAttractionNegativeMoscowCommon(word, doc, statement, status, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона решения Отказа в оказани услуги Аттракционы! ", ex);
            }
        }

        /// <summary>
        /// Shares the OGRN, risk and installation address logic with the positive filler. It adds
        /// PERSONADDRESS and passes StatementDate unformatted.
        /// </summary>
        private static byte[] PrintAnswerAttractionNegativeMoscowCommon(object word, object doc, EPGUAttractionStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                // Same OGRN selection as PrintAnswerAttractionPositiveMoscowCommon: juridical OGRN
                // first, then the IP physical OGRN, else a single space.
                var ogrn = " ";
                if (!statement.IsPhysical && !string.IsNullOrEmpty(statement.JuridicalOgrn))
                {
                    ogrn = statement.JuridicalOgrn;
                }
                else if (statement.PhysicalPersonGroup == PhysicalPersonTypeConsts.IP && !string.IsNullOrEmpty(statement.PhysicalOgrn))
                {
                    ogrn = statement.PhysicalOgrn;
                }
                PrintHtmlHelper.SetTemplate(doc, word, "OGRN", ogrn);
                PrintHtmlHelper.SetTemplate(doc, word, "NAME", statement.AttractionMark);
                PrintHtmlHelper.SetTemplate(doc, word, "WORKNUMBER", statement.WorkNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "TYPE", statement.AttractionMarkGroup);
                PrintHtmlHelper.SetTemplate(doc, word, "VIEW", statement.AttractionType);

                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    var potentialBiomechanicalRiskType = new PotentialBiomechanicalRiskTypeDAO(unitOfWork).GetByTitle(statement.PotentialBiomechanicalRisk);
                    if (potentialBiomechanicalRiskType != null)
                    {
                        PrintHtmlHelper.SetTemplate(doc, word, "BiomechanicalRisk", potentialBiomechanicalRiskType.Code);
                    }
                    else
                    {
                        PrintHtmlHelper.SetTemplate(doc, word, "BiomechanicalRisk", statement.PotentialBiomechanicalRisk);
                    }
                }

                PrintHtmlHelper.SetTemplate(doc, word, "InstallationPosition", statement.AttractionInstallationPositionName);
                if (!string.IsNullOrWhiteSpace(statement.AttractionInstallationPositionAddress))
                {
                    PrintHtmlHelper.SetTemplate(doc, word, "InstallationPositionAddress", StringParserAdapter.RemoveCommas(statement.AttractionInstallationPositionAddress, true));
                }
                else
                {
                    PrintHtmlHelper.SetTemplate(doc, word, "InstallationPositionAddress", statement.AttractionInstallationPositionAddressLandmark);
                }

                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                // PERSONADDRESS is built by GetAddress from either the juridical or the physical
                // address fields, depending on IsPhysical.
                PrintHtmlHelper.SetTemplate(doc, word, "PERSONADDRESS", GetAddress(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "STATEMENTDATE", statement.StatementDate);
                // For a ServiceCode not listed in GetServiceStringAttractionMoscow, SERVICE
                // receives a single space rather than an error.
                PrintHtmlHelper.SetTemplate(doc, word, "SERVICE", GetServiceStringAttractionMoscow(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);
                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона решения Отказа в оказани услуги Аттракционы! ", ex);
            }
        }

        /// <summary>
        /// Builder for the attraction in-receiving refusal, identified by the name spelled
        /// PrintAnswerrAttractionInReceivingNegativeDecision. It loads that template and returns
        /// the filled bytes.
        /// </summary>
        public static byte[] PrintAnswerrAttractionInReceivingNegativeDecision(EPGUAttractionStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print77NoticeOfFailureInReceivingDocumentsAttractionHtml, ref word);
                return PrintAnswerAttractionNegativeInReceivingDocumentsMoscowCommon(word, doc, statement, status, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона решения Отказа в оказани услуги Аттракционы! ", ex);
            }
        }
        /// <summary>
        /// Matches the attraction service refusal filler except that it sets no SERVICE
        /// placeholder.
        /// </summary>
        private static byte[] PrintAnswerAttractionNegativeInReceivingDocumentsMoscowCommon(object word, object doc, EPGUAttractionStatement statement, EPGUStatementStatus status, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                var ogrn = " ";
                if (!statement.IsPhysical && !string.IsNullOrEmpty(statement.JuridicalOgrn))
                {
                    ogrn = statement.JuridicalOgrn;
                }
                else if (statement.PhysicalPersonGroup == PhysicalPersonTypeConsts.IP && !string.IsNullOrEmpty(statement.PhysicalOgrn))
                {
                    ogrn = statement.PhysicalOgrn;
                }
                PrintHtmlHelper.SetTemplate(doc, word, "OGRN", ogrn);
                PrintHtmlHelper.SetTemplate(doc, word, "NAME", statement.AttractionMark);
                PrintHtmlHelper.SetTemplate(doc, word, "WORKNUMBER", statement.WorkNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "TYPE", statement.AttractionMarkGroup);
                PrintHtmlHelper.SetTemplate(doc, word, "VIEW", statement.AttractionType);

                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    var potentialBiomechanicalRiskType = new PotentialBiomechanicalRiskTypeDAO(unitOfWork).GetByTitle(statement.PotentialBiomechanicalRisk);
                    if (potentialBiomechanicalRiskType != null)
                    {
                        PrintHtmlHelper.SetTemplate(doc, word, "BiomechanicalRisk", potentialBiomechanicalRiskType.Code);
                    }
                    else
                    {
                        PrintHtmlHelper.SetTemplate(doc, word, "BiomechanicalRisk", statement.PotentialBiomechanicalRisk);
                    }
                }

                PrintHtmlHelper.SetTemplate(doc, word, "InstallationPosition", statement.AttractionInstallationPositionName);
                if (!string.IsNullOrWhiteSpace(statement.AttractionInstallationPositionAddress))
                {
                    PrintHtmlHelper.SetTemplate(doc, word, "InstallationPositionAddress", StringParserAdapter.RemoveCommas(statement.AttractionInstallationPositionAddress, true));
                }
                else
                {
                    PrintHtmlHelper.SetTemplate(doc, word, "InstallationPositionAddress", statement.AttractionInstallationPositionAddressLandmark);
                }

                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                PrintHtmlHelper.SetTemplate(doc, word, "PERSONADDRESS", GetAddress(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "STATEMENTDATE", statement.StatementDate);
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);
                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона решения Отказа в оказани услуги Аттракционы! ", ex);
            }
        }

        /// <summary>
        /// Maps ServiceCode to the phrase printed in SERVICE, covering the same seven codes as the
        /// positive template switch. An unknown code returns a single space. That only shows up on
        /// the refusal paths, because the positive builder has already thrown for such codes.
        /// </summary>
        public static string GetServiceStringAttractionMoscow(EPGUAttractionStatement statement)
        {
            switch (statement.ServiceCode)
            {
                case "AttractionRegistration":
                    return "государственной регистрации аттракциона";
                case "AttractionRegistrationRenew":
                    return "возобновлении государственной регистрации аттракциона";
                case "AttractionDeregistration":
                    return "прекращении государственной регистрации аттракциона";
                case "AttractionTempRegistration":
                    return "временной государственной регистрации по месту пребывания ранее зарегистрированного аттракциона";
                case "AttractionRegistrationSvrDuplicate":
                    return "выдаче дубликата свидетельства о государственной регистрации аттракциона";
                case "AttractionRegistrationGrzDuplicate":
                    return "выдаче государственного регистрационного знака взамен утраченного или пришедшего в негодность";
                case "AttractionRegistrationInfo":
                    return "выдаче справки о совершенных регистрационных действиях в отношении аттракциона";
                default:
                    return " ";
            }
        }
        /// <summary>
        /// Builds the suspension decision and saves it straight away, without returning the record
        /// or setting any id on the statement. serviceGroup comes from the caller and selects the
        /// object type prefix. An unknown group leaves only the suspension suffix.
        /// PrintDecisionAboutSuspensionInPDF rebuilds the same name to find the file, so the two
        /// mappings must stay identical.
        /// </summary>
        public void PrintDecisionAboutSuspension(IEPGUStatement statement, long serviceGroup, string typeIdentityDocumentName, EPGUStatementStatus status)
        {
            object word = null;

            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                var doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print77DecisionAboutSuspensionHtml, ref word);
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
                PrintHtmlHelper.SetTemplateAddStartNewLine(doc, word, "STATUSNOTE", status.AdditionalNote);

                // photocopyId is null here, while the PDF conversion passes the existing id on to
                // SaveEPGUFile. The file is keyed by statement.Id and PguId.
                EPGUPhotocopySaveFileBLL.SaveEPGUFile(PrintHtmlHelper.GetBytesDoc(word), statement.Id,
                (serviceGroup == 11 ? "EPGUAttractionStatement" :
                serviceGroup == 4 ? "EPGUCertificateIssueStatement" :
                serviceGroup == 2 ? "EPGUCarCheckupStatement" :
                serviceGroup == 1 ? "EPGUCarRegistrationStatement" : string.Empty) + EPGUPhotocopyTypeConsts.DecisionAboutSuspension,
                null, statement.PguId);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона решения о приостановление! ", ex);
            }
        }
        /// <summary>
        /// Shared positive builder for the car, certificate and checkup kinds. It re-reads the
        /// status type in its own unit of work and switches on Code alone, without PrefixCode. Code
        /// 1086 selects the partial template and turns on the CARS list. Any other code keeps the
        /// certificate positive template.
        /// </summary>
        public static byte[] PrintAnswerPositive(IEPGUStatement statement, EPGUStatementStatus status, Inspectorate inspectorate, string typeIdentityDocumentName)
        {
            object word = null;
            object doc = null;
            try
            {
                word = PrintHtmlHelper.OpenWorkbook();
                var typeService = PrintTypeConsts.Print77NoticeOfPositiveCertificateHtml;
                EPGUStatementStatusType statusType;
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    // status.StatusCode.Value throws if the code is missing. The catch wraps that
                    // failure, so the positive print fails before any template is loaded.
                    statusType = new EPGUStatementStatusTypeDAO(unitOfWork).GetById(status.StatusCode.Value);
                }
                var isPartially = false;
                // Only case 1086 is handled. For example, code 1075 leaves both typeService and
                // isPartially at their initial values.
                switch (statusType.Code)
                {
                    case 1086:
                        {
                            typeService = PrintTypeConsts.Print77NoticeOfPartiallyPositiveHtml;
                            isPartially = true;
                            break;
                        }
                }
                doc = PrintHtmlHelper.GetDoc(typeService, ref word);
                return PrintAnswerPositiveMoscowCommon(word, doc, statement, inspectorate, isPartially, typeIdentityDocumentName);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении заполненого шаблона Положительного решения! ", ex);
            }
        }

        /// <summary>
        /// Sets PGUID, NUMBER, FULLNAME, IDENTITYDOCUMENT and INSPECTORATEADDRESS. CARS is added
        /// only for the partial template. Note and AdditionalNote are not printed on positive
        /// decisions.
        /// </summary>
        private static byte[] PrintAnswerPositiveMoscowCommon(object word, object doc, IEPGUStatement statement, Inspectorate inspectorate, bool isPartially, string typeIdentityDocumentName)
        {
            try
            {
                PrintHtmlHelper.SetTemplate(doc, word, "PGUID", statement.PguId);
                PrintHtmlHelper.SetTemplate(doc, word, "NUMBER", statement.CustomClaimNumber);
                PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
                PrintHtmlHelper.SetTemplate(doc, word, "IDENTITYDOCUMENT", GetdentityDocument(statement, typeIdentityDocumentName));
                if (isPartially)
                {
                    // isPositive true keeps registration cars that have an Operation_Id, or
                    // checkup cars whose CheckupResultConst is not 0.
                    PrintHtmlHelper.SetTemplate(doc, word, "CARS", GetCarsStatement(statement.PguId, true));
                }
                PrintHtmlHelper.SetTemplate(doc, word, "INSPECTORATEADDRESS", StringParserAdapter.RemoveCommas(inspectorate.Address, true));
                return PrintHtmlHelper.GetBytesDoc(word);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при заполнении шаблона Положительного решения! ", ex);
            }
        }

        /// <summary>
        /// Lists the cars of a statement, one line each, for the CARS placeholder. It reloads the
        /// statement view by pguId to learn the service group. Only group 1 (registration cars) and
        /// group 2 (checkup cars) produce lines. Any other group, or a statement without a car
        /// collection, returns an empty string.
        /// </summary>
        public static string GetCarsStatement(string pguId, bool isPositive)
        {
            string cars = string.Empty;
            try
            {
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    var statementView = new EPGUStatementViewDAO(unitOfWork).GetByPguId(pguId);
                    if (statementView.ServiceGroup == 1)
                    {
                        var carRegistrationStatement = new EPGUCarRegistrationStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        if (carRegistrationStatement.EPGURegistrationCar != null)
                        {
                            List<EPGURegistrationCar> lastEPGURegistrationCars;
                            if (isPositive)
                            {
                                // A registration car counts as positive when Operation_Id has a
                                // value; isPositive false selects the cars without one.
                                lastEPGURegistrationCars = carRegistrationStatement.EPGURegistrationCar
                                            .Where(x => x.Operation_Id.HasValue)
                                            .ToList();
                            }
                            else
                            {
                                lastEPGURegistrationCars = carRegistrationStatement.EPGURegistrationCar
                                            .Where(x => !x.Operation_Id.HasValue)
                                            .ToList();
                            }

                            foreach (var car in lastEPGURegistrationCars)
                            {
                                // Each line is "- ", name, mark and plate, each followed by a
                                // space, then a newline. For example, a car with name N, mark M
                                // and plate P gives "- N M P " plus the newline.
                                cars = cars + "- " + car.CarName + " " +
                                    car.Mark + " " + car.Grz + " " + Environment.NewLine;
                            }
                        }
                    }
                    else if (statementView.ServiceGroup == 2)
                    {
                        var epguCarCheckupStatement = new EPGUCarCheckupStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        if (epguCarCheckupStatement.EPGUCheckupCar != null)
                        {
                            // Checkup car ids are joined with commas and looked up through
                            // EPGUCheckupCarViewDAO, which supplies CheckupResultConst. For
                            // example, ids 7 and 9 give "7,9".
                            var checkupCarIds = string.Join(",", epguCarCheckupStatement.EPGUCheckupCar.Select(x => x.Id));
                            var checkupCars = new EPGUCheckupCarViewDAO(unitOfWork).GetCheckupCars(checkupCarIds);
                            if (isPositive)
                            {
                                // A result of 0 is treated as negative and anything else as
                                // positive.
                                checkupCars = checkupCars.Where(x => x.CheckupResultConst != 0).ToList();
                            }
                            else
                            {
                                checkupCars = checkupCars.Where(x => x.CheckupResultConst == 0).ToList();
                            }

                            foreach (var checkupCar in checkupCars)
                            {
                                cars = cars + "- " + checkupCar.CarName + " " +
                                       checkupCar.Mark + " " + checkupCar.Grz + " " + Environment.NewLine;
                            }
                        }
                    }
                }
                // Trims every newline character and space from the end. For example, "- N M P
                // \r\n" becomes "- N M P" when Environment.NewLine is "\r\n". Line breaks between
                // earlier lines are kept.
                List<char> charsToTrim = Environment.NewLine.ToList();
                charsToTrim.Add(' ');
                return cars.TrimEnd(charsToTrim.ToArray());
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получение машин в заявление! ", ex);
            }
        }

        /// <summary>
        /// Appends the positive or negative decision suffix to the given object type and stores the
        /// bytes under the statement's Id and PguId. For example, "EPGUCarCheckupStatement" with
        /// isPositive false gets the NegativeDecision suffix. photocopyId is passed on unchanged
        /// and is null for first-time prints.
        /// </summary>
        public EPGUPhotocopy SaveAnswer(byte[] byteArray, IEPGUStatement statemen, string objectType, bool isPositive = false, long? photocopyId = null)
        {
            try
            {
                objectType += isPositive ? EPGUPhotocopyTypeConsts.PositiveDecision : EPGUPhotocopyTypeConsts.NegativeDecision;
                return EPGUPhotocopySaveFileBLL.SaveEPGUFile(byteArray, statemen.Id, objectType, photocopyId, statemen.PguId);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при сохранение решения!", ex);
            }
        }

        /// <summary>
        /// Returns the statement's decision files as PDF. Each stored decision whose Type is not
        /// "pdf" is converted, signed with signField and the current inspector, and saved again
        /// under its existing photocopy id. The statement's id is then updated to the returned
        /// record. The positive decision comes first in the list, then the negative one, and a
        /// statement without decisions gives an empty list.
        /// </summary>
        public List<EPGUPhotocopy> PrintAnswerInPDF(EPGUStatementStatus status, SignField signField)
        {
            try
            {
                var result = new List<EPGUPhotocopy>();
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    // status.Object_Id is used as the PguId to find the statement view.
                    var statementView = new EPGUStatementViewDAO(unitOfWork).GetByPguId(status.Object_Id);
                    var statusType = new EPGUStatementStatusTypeDAO(unitOfWork).GetById(statementView.StatusCode.Value);

                    IEPGUStatementWithDecision statement = null;
                    string objectType = string.Empty;
                    long? negativeDecision = null;
                    long? positiveDecision = null;
                    // The same four service groups as PrintAnswer. Here an unknown group throws
                    // instead of being skipped, and the catch wraps that error.
                    if (statementView.ServiceGroup == 1)
                    {
                        var carRegistrationStatement = new EPGUCarRegistrationStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        statement = carRegistrationStatement;
                        objectType = "EPGUCarRegistrationStatement";
                        positiveDecision = carRegistrationStatement.PositiveDecision_Id;
                        negativeDecision = carRegistrationStatement.NegativeDecision_Id;
                    }
                    else if (statementView.ServiceGroup == 4)
                    {
                        var certificateIssueStatement = new EPGUCertificateIssueStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        statement = certificateIssueStatement;
                        objectType = "EPGUCertificateIssueStatement";
                        positiveDecision = certificateIssueStatement.PositiveDecision_Id;
                        negativeDecision = certificateIssueStatement.NegativeDecision_Id;
                    }
                    else if (statementView.ServiceGroup == 2)
                    {
                        var epguCarCheckupStatement = new EPGUCarCheckupStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        statement = epguCarCheckupStatement;
                        objectType = "EPGUCarCheckupStatement";
                        positiveDecision = epguCarCheckupStatement.PositiveDecision_Id;
                        negativeDecision = epguCarCheckupStatement.NegativeDecision_Id;
                    }
                    else if (statementView.ServiceGroup == 11)
                    {
                        var epguAttractionStatement = new EPGUAttractionStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        statement = epguAttractionStatement;
                        objectType = "EPGUAttractionStatement";
                        positiveDecision = epguAttractionStatement.PositiveDecision_Id;
                        negativeDecision = epguAttractionStatement.NegativeDecision_Id;
                    }
                    else
                        throw new Exception("Неизвестный вид заявления!");
                    var epguPhotocopyDAO = new EPGUPhotocopyDAO(unitOfWork);
                    // The stored Type is compared with Equals("pdf"), which is case-sensitive. A
                    // record whose Type is "PDF" is converted again.
                    if (positiveDecision.HasValue)
                    {
                        var answerP = epguPhotocopyDAO.GetById(positiveDecision.Value);
                        if (!answerP.Type.Equals("pdf"))
                        {
                            // The source bytes are read through GetBytesDocumentAnswer, which
                            // opens its own unit of work, rather than from answerP.Image.
                            var newAnswerPDF = PrintPDF(GetBytesDocumentAnswer(positiveDecision.Value), signField, Current.Inspector);
                            answerP = SaveAnswer(newAnswerPDF, statement, objectType, true, positiveDecision);
                            // The id returned by SaveAnswer is written back on the statement. The
                            // save below persists it through this unit of work.
                            statement.PositiveDecision_Id = answerP.Id;
                        }
                        result.Add(answerP);
                    }
                    if (negativeDecision.HasValue)
                    {
                        var answerN = epguPhotocopyDAO.GetById(negativeDecision.Value);
                        if (!answerN.Type.Equals("pdf"))
                        {
                            var newAnswerPDF = PrintPDF(GetBytesDocumentAnswer(negativeDecision.Value), signField, Current.Inspector);
                            answerN = SaveAnswer(newAnswerPDF, statement, objectType, false, negativeDecision);
                            statement.NegativeDecision_Id = answerN.Id;
                        }
                        result.Add(answerN);
                    }

                    // Saves before the images are filled in, so the loop below only changes the
                    // returned objects.
                    unitOfWork.SaveChangesWithoutCheck();
                    // Records that were not converted, or whose Image came back null, get their
                    // bytes read by id, so every returned item carries its content.
                    if (result.Count > 0 && result.Any(x => x.Image == null))
                    {
                        foreach (var item in result.Where(x => x.Image == null))
                        {
                            item.Image = GetBytesDocumentAnswer(item.Id);
                        }
                    }
                }
                return result;

            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати решения! ", ex);
            }
        }

        /// <summary>
        /// Returns the PDF checkup act of each car in a group 2 statement. Acts are stored per car
        /// id under the checkup object type plus the CheckupAct suffix. A non-pdf act is converted
        /// and saved again under its existing id. Cars without an act are skipped, and other groups
        /// return an empty list.
        /// </summary>
        public List<EPGUPhotocopy> PrintActCheckupInPDF(EPGUStatementStatus status, SignField signField)
        {
            try
            {
                var result = new List<EPGUPhotocopy>();
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    var statementView = new EPGUStatementViewDAO(unitOfWork).GetByPguId(status.Object_Id);
                    if (statementView.ServiceGroup == 2)
                    {
                        var epguCarCheckupStatement = new EPGUCarCheckupStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        if (epguCarCheckupStatement.EPGUCheckupCar?.Count > 0)
                        {
                            var objectType = "EPGUCarCheckupStatement" + EPGUPhotocopyTypeConsts.CheckupAct;
                            foreach (var item in epguCarCheckupStatement.EPGUCheckupCar)
                            {
                                // The lookup keys on the car's Id, not the statement's, with the
                                // same objectType used for the re-save below.
                                var actCheckup = GetBytesDocumentFilesObject(item.Id, objectType);
                                if (actCheckup != null)
                                {
                                    if (!actCheckup.Type.Equals("pdf"))
                                    {
                                        // actCheckup.Image supplies the source bytes here, unlike
                                        // PrintAnswerInPDF, which re-reads them by id.
                                        actCheckup = EPGUPhotocopySaveFileBLL.SaveEPGUFile(PrintPDF(actCheckup.Image, signField, Current.Inspector), item.Id, objectType, actCheckup.Id, epguCarCheckupStatement.PguId);
                                    }
                                    // Fills Image after a conversion or when the record came back
                                    // without its bytes.
                                    if (actCheckup.Image == null)
                                    {
                                        actCheckup.Image = GetBytesDocumentAnswer(actCheckup.Id);
                                    }
                                    result.Add(actCheckup);
                                }
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати акта ТО! ", ex);
            }
        }

        /// <summary>
        /// Returns the electronic SVR files of the registration cars for three ServiceCode values,
        /// converting non-pdf ones. The steps match PrintActCheckupInPDF, with the SvrElectronic
        /// suffix on the registration object type.
        /// </summary>
        public List<EPGUPhotocopy> PrintSvrElectronicInPDF(EPGUStatementStatus status, SignField signField)
        {
            try
            {
                var result = new List<EPGUPhotocopy>();
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    var statementView = new EPGUStatementViewDAO(unitOfWork).GetByPguId(status.Object_Id);
                    // The exact, case-sensitive match on these three codes decides whether any
                    // file is returned. Other codes give an empty list.
                    if (statementView.ServiceCode == "CarRegistrationMain" || statementView.ServiceCode == "CarRegistrationMainWithInspection" || statementView.ServiceCode == "CarRegistrationEdit")
                    {
                        var carRegistrationStatement = new EPGUCarRegistrationStatementDAO(unitOfWork).GetByPguId(statementView.PguId);
                        if (carRegistrationStatement.EPGURegistrationCar?.Count > 0)
                        {
                            var objectType = "EPGUCarRegistrationStatement" + EPGUPhotocopyTypeConsts.SvrElectronic;
                            foreach (var item in carRegistrationStatement.EPGURegistrationCar)
                            {
                                var svrElectronic = GetBytesDocumentFilesObject(item.Id, objectType);
                                if (svrElectronic != null)
                                {
                                    if (!svrElectronic.Type.Equals("pdf"))
                                    {
                                        svrElectronic = EPGUPhotocopySaveFileBLL.SaveEPGUFile(PrintPDF(svrElectronic.Image, signField, Current.Inspector), item.Id, objectType, svrElectronic.Id, carRegistrationStatement.PguId);
                                    }
                                    if (svrElectronic.Image == null)
                                    {
                                        svrElectronic.Image = GetBytesDocumentAnswer(svrElectronic.Id);
                                    }
                                    result.Add(svrElectronic);
                                }
                            }
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати электронного СВР! ", ex);
            }
        }

        /// <summary>
        /// Returns the suspension decision of the statement as PDF. It rebuilds the object name
        /// from the service group with the same mapping as PrintDecisionAboutSuspension. It finds
        /// the record by statement id and name, converts it if it is not pdf, and fills Image. A
        /// statement without such a record gives an empty list.
        /// </summary>
        public List<EPGUPhotocopy> PrintDecisionAboutSuspensionInPDF(EPGUStatementStatus status, SignField signField)
        {
            try
            {
                var result = new List<EPGUPhotocopy>();
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    var statementView = new EPGUStatementViewDAO(unitOfWork).GetByPguId(status.Object_Id);
                    // ServiceGroup.Value throws if the view has no group, and the catch below
                    // wraps the error.
                    var serviceGroup = statementView.ServiceGroup.Value;
                    var objectName = (serviceGroup == 11 ? "EPGUAttractionStatement" :
                        serviceGroup == 4 ? "EPGUCertificateIssueStatement" :
                        serviceGroup == 2 ? "EPGUCarCheckupStatement" :
                        serviceGroup == 1 ? "EPGUCarRegistrationStatement" : string.Empty) + EPGUPhotocopyTypeConsts.DecisionAboutSuspension;
                    // Both the statement id and the suffixed object name must match what
                    // PrintDecisionAboutSuspension saved for the record to be found.
                    var epgupPhotocopy = new EPGUPhotocopyDAO(unitOfWork).GetDecisionAboutSuspensionById(statementView.Id, objectName);
                    if (epgupPhotocopy != null)
                    {
                        if (!epgupPhotocopy.Type.Equals("pdf"))
                        {
                            epgupPhotocopy = EPGUPhotocopySaveFileBLL.SaveEPGUFile(PrintPDF(epgupPhotocopy.Image, signField, Current.Inspector), statementView.Id, objectName, epgupPhotocopy.Id, statementView.PguId);
                        }
                        if (epgupPhotocopy.Image == null)
                        {
                            epgupPhotocopy.Image = GetBytesDocumentAnswer(epgupPhotocopy.Id);
                        }
                        result.Add(epgupPhotocopy);
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при печати акта ТО! ", ex);
            }
        }
        /// <summary>
        /// Loads a file by object id and object type through EPGUPhotocopyBLL, with
        /// Current.UserRights. Both callers pass a car id and their suffixed object type.
        /// </summary>
        public EPGUPhotocopy GetBytesDocumentFilesObject(long carId, string objectType)
        {
            try
            {
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    return new EPGUPhotocopyBLL(Current.UserRights, unitOfWork).GetFilesByObjectId(carId, objectType);
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении файла по машине в байтах! ", ex);
            }
        }
        /// <summary>
        /// Reads only the stored bytes of a photocopy. When GetAnswerById returns nothing, the
        /// null-conditional access returns null instead of throwing.
        /// </summary>
        public byte[] GetBytesDocumentAnswer(long photocopyId)
        {
            try
            {
                using (UnitOfWork unitOfWork = new UnitOfWork(false))
                {
                    return new EPGUPhotocopyDAO(unitOfWork).GetAnswerById(photocopyId)?.Image;
                }
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при получении файла решения в байтах! ", ex);
            }
        }
        /// <summary>
        /// Wraps PrintHtmlHelper.PrintPDF so that conversion and signing errors carry their own
        /// message. It adds nothing else.
        /// </summary>
        public static byte[] PrintPDF(byte[] byteDocument, SignField signField, Inspector inspector)
        {
            try
            {
                return PrintHtmlHelper.PrintPDF(byteDocument, signField, inspector);
            }
            catch (Exception ex)
            {
                throw new Exception("Ошибка при подписи документа; ", ex);
            }
        }

        /// <summary>
        /// Builds the IDENTITYDOCUMENT text. A non-physical applicant gets OGRN and INN. A physical
        /// applicant gets OGRNIP and INN when those apply. Otherwise a physical applicant gets the
        /// identity document type, number and issue date. When nothing applies, the result is an
        /// empty string.
        /// </summary>
        private static string GetdentityDocument(IEPGUStatement statement, string typeIdentityDocumentName)
        {
            var identityDocument = string.Empty;
            // Any IsPhysical value other than true takes the juridical branch. With an empty
            // JuridicalOgrn and JuridicalInn 123 the text is " ИНН 123", and the final Trim
            // removes the leading space.
            if (statement.IsPhysical != true)
            {
                if (!string.IsNullOrEmpty(statement.JuridicalOgrn))
                {
                    identityDocument += "ОГРН " + statement.JuridicalOgrn;
                }
                if (!string.IsNullOrEmpty(statement.JuridicalInn))
                {
                    identityDocument += " ИНН " + statement.JuridicalInn;
                }
            }
            else
            {
                // The IP-group check only gates entry to this branch. Once inside, OGRNIP is
                // printed whenever PhysicalOgrn is set. For example, a non-IP person with both INN
                // and OGRN set prints both.
                if ((statement.PhysicalPersonGroup == PhysicalPersonTypeConsts.IP && !string.IsNullOrEmpty(statement.PhysicalOgrn)) ||
                    !string.IsNullOrEmpty(statement.PhysicalInn))
                {
                    if (!string.IsNullOrEmpty(statement.PhysicalOgrn))
                    {
                        identityDocument += "ОГРНИП " + statement.PhysicalOgrn;
                    }

                    if (!string.IsNullOrEmpty(statement.PhysicalInn))
                    {
                        identityDocument += " ИНН " + statement.PhysicalInn;
                    }
                }
                else if (!string.IsNullOrEmpty(statement.PhysicalIdentityDocumentNumber))
                {
                    // A null or empty typeIdentityDocumentName leaves a leading space, which Trim
                    // removes. For example, number 11 22 becomes "11 22, выдан " followed by the
                    // issue date in dd.MM.yyyy.
                    identityDocument = string.Format("{0} {1}, выдан {2:dd.MM.yyyy}"
                        , typeIdentityDocumentName
                        , statement.PhysicalIdentityDocumentNumber
                        , statement.PhysicalIdentityDocumentIssueDate).Trim();
                }
            }

            // Only the physical identity document branch trims on its own; this Trim covers the
            // juridical and OGRNIP texts that start with " ИНН".
            return identityDocument.Trim();
        }

        /// <summary>
        /// Builds PERSONADDRESS from the juridical or the physical address fields, comma-separated
        /// in a fixed order from index to apartment, and passes the result to RemoveCommas.
        /// </summary>
        private static string GetAddress(IEPGUStatement statement)
        {
            var fullAddress = string.Empty;
            if (statement.IsPhysical != true)
            {
                fullAddress = statement.JuridicalIndex + "," + statement.JuridicalDistrict + "," + statement.JuridicalRegionDistrict + "," +
                              statement.JuridicalCity + "," + (statement.JuridicalVillage + "," + statement.JuridicalStreet + "," +
                              statement.JuridicalHouseNumber + "," + statement.JuridicalBuilding + "," + statement.JuridicalApartmentNumber).Trim(',');
            }
            else
            {
                fullAddress = statement.PhysicalIndex + "," + statement.PhysicalDistrict + "," + statement.PhysicalRegionDistrict + "," +
                              statement.PhysicalCity + "," + (statement.PhysicalVillage + "," + statement.PhysicalStreet + "," +
                              statement.PhysicalHouseNumber + "," + statement.PhysicalBuilding + "," + statement.PhysicalApartmentNumber).Trim(',');
            }
            return StringParserAdapter.RemoveCommas(fullAddress, true);
        }

        /// <summary>
        /// Returns an empty string when neither a usable physical name nor JuridicalName is
        /// present. For a physical person without surname and first name, JuridicalName is used if
        /// it is set.
        /// </summary>
        private static string GetFullName(IEPGUStatement statement)
        {
            var fullName = string.Empty;
            // A physical person with a surname or first name prints that name; others print JuridicalName.
            if (statement.IsPhysical == true && (!string.IsNullOrEmpty(statement.PhysicalSurname) || !string.IsNullOrEmpty(statement.PhysicalFirstname)))
            {
                // Trim removes only outer spaces. Surname S with an empty first name and middle
                // name M gives "S  M" with two inner spaces, while an empty surname gives "F M"
                // after trimming.
                fullName = string.Format("{0} {1} {2}", statement.PhysicalSurname, statement.PhysicalFirstname, statement.PhysicalMiddlename).Trim();
            }
            else if (!string.IsNullOrEmpty(statement.JuridicalName))
            {
                fullName = statement.JuridicalName;
            }
            return fullName;
        }
    }
}
