/*
 * Fills HTML print templates for region-50 notices that answer EPGU statements, and releases them
 * when done. The notices cover refusals for car registration, certificate issue and attraction
 * statements, plus suspension, result and deregistration notices. Some public entry points load
 * the statement by the status's Object_Id inside a UnitOfWork; the others take the statement from
 * the caller. Each per-template method opens the workbook, gets the document for its
 * PrintTypeConsts sign and passes both to the shared filler for that statement kind. The filler
 * sets the named placeholders and then releases the workbook. Every layer rewraps failures, so a
 * fill error reaches the caller nested inside two exceptions.
 */
using IS.DaldeNia.BLL.Common.PrintHelper;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Domain.EPGU;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;
using System;

namespace IS.DaldeNia.BLL.EPGU.Print
{
  /// <summary>
  /// Holds no fields. Every print call opens its own workbook, so calls share no template state.
  /// </summary>
  public class EPGUPrintStatementStatusRegion50BLL
  {
    /// <summary>
    /// The statement is found by item.Object_Id, not by the status's own id. isReceivingDocuments
    /// true picks the notice refusing to accept documents; false, the default, picks the notice
    /// refusing the service.
    /// </summary>
    public void PrintAnswerRegistration(EPGUStatementStatus item, Inspector inspector, bool isReceivingDocuments = false)
  {
    // The using block keeps the UnitOfWork alive through printing and disposes it afterwards, even
    // when printing throws.
    using (UnitOfWork unitOfWork = new UnitOfWork(false))
    {
      EPGUCarRegistrationStatement statement = new EPGUCarRegistrationStatementDAO(unitOfWork).GetByPguId(item.Object_Id);

      if (isReceivingDocuments)
      {
        PrintAnswerNegativeCarInReceivingDocuments(statement, item, inspector);
      }
      else
      {
          PrintAnswerNegativeCar(statement, item, inspector);
      }

    }
  }
    /// <summary>
    /// Uses the receipt-of-documents refusal template. It shares the registration filler with the
    /// service refusal and the suspension notice.
    /// </summary>
    private static void PrintAnswerNegativeCarInReceivingDocuments(EPGUCarRegistrationStatement statement, EPGUStatementStatus status, Inspector inspector)
    {
        object word = null;
        object doc = null;
        try
        {
            word = PrintHtmlHelper.OpenWorkbook();
            // GetDoc takes word by ref, so word may be reassigned there. The filler receives
            // whatever value word holds after the call.
            doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfFailureOfReceiptOfDocumentsRegistrationSign, ref word);
            PrintAnswerCarNegativeMoscowRegionCommon(word, doc, statement, status, inspector);
        }
        catch (Exception ex)
        {
            // Any failure is wrapped here with the original kept as InnerException, including the
            // filler's own wrapped exception.
            throw new Exception("Ошибка при получении заполненого шаблона Уведомление об отказе в приеме документов Регистрация! ", ex);
        }
    }

  private static void PrintAnswerNegativeCar(EPGUCarRegistrationStatement statement, EPGUStatementStatus status, Inspector inspector)
  {
    object word = null, doc = null;
    try
    {
      word = PrintHtmlHelper.OpenWorkbook();
            doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfFailureRegistrationSign, ref word);
            PrintAnswerCarNegativeMoscowRegionCommon(word, doc, statement, status, inspector);
        }
    catch (Exception ex)
    {
        throw new Exception("Ошибка при получении заполненого шаблона Уведомление об отказе в предоставлении услуги Регистрация! ", ex);
    }
  }

  /// <summary>
  /// Shared by both registration refusals and the registration suspension notice. Unlike the
  /// certificate and attraction fillers, it sets no address, phone or check boxes. ReleaseWord
  /// comes last, after every placeholder has been set.
  /// </summary>
  private static void PrintAnswerCarNegativeMoscowRegionCommon(object word, object doc, EPGUCarRegistrationStatement statement, EPGUStatementStatus status, Inspector inspector)
  {
    try
    {
      //атрибуты документа ответа
        PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
        // DAY and YEAR are two-digit values from the local clock: day 5 gives 05, and a year
        // ending in 07 gives 07. MONTH is the text DateHelper returns for the month number.
        PrintHtmlHelper.SetTemplate(doc, word, "DAY", $"{DateTime.Now:dd}");
      PrintHtmlHelper.SetTemplate(doc, word, "MONTH", DateHelper.GetStringMonth(DateTime.Now.Month));
      PrintHtmlHelper.SetTemplate(doc, word, "YEAR", $"{DateTime.Now:yy}");
      // CAUSE takes the status Note and STATUSNOTE its AdditionalNote, so both texts come from the
      // status being answered.
      PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
      PrintHtmlHelper.SetTemplate(doc, word, "STATUSNOTE", status.AdditionalNote);

      // The signature block comes from the inspector passed in, not from the statement.
      PrintHtmlHelper.SetTemplate(doc, word, "POSITION", inspector.Post);
      PrintHtmlHelper.SetTemplate(doc, word, "INPECTIONNAME", inspector.InitialsName);
      PrintHtmlHelper.ReleaseWord(word);
    }
    catch (Exception ex)
    {
      throw new Exception("Ошибка при заполнении шаблона Уведомление об отказе Регистрация! ", ex);
    }
  }

  /// <summary>
  /// Same lookup and branching as PrintAnswerRegistration, but with the certificate DAO and an
  /// extra inspectorate argument whose phone is printed.
  /// </summary>
  public void PrintAnswerCertificate(EPGUStatementStatus item, Inspector inspector, Inspectorate inspectorate, bool isReceivingDocuments = false)
    {
        using (UnitOfWork unitOfWork = new UnitOfWork(false))
        {
            EPGUCertificateIssueStatement statement = new EPGUCertificateIssueStatementDAO(unitOfWork).GetByPguId(item.Object_Id);
            if (isReceivingDocuments)
            {
                PrintAnswerNegativeDecisionCertificateInReceiving(statement, item, inspector, inspectorate);
            }
            else
            {
                PrintAnswerNegativeCertificate(statement, item, inspector, inspectorate);
            }
        }
    }

    private static void PrintAnswerNegativeDecisionCertificateInReceiving(EPGUCertificateIssueStatement statement, EPGUStatementStatus status, Inspector inspector,
    Inspectorate inspectorate)
    {
        object word = null, doc = null;
        try
        {
            word = PrintHtmlHelper.OpenWorkbook();
            doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfFailureOfReceiptOfDocumentsCertificateSign, ref word);
            // Only the certificate filler reads the inspectorate, so both certificate notices pass
            // it through.
            PrintAnswerCertificateMoscowRegionCommon(word, doc, statement, status, inspector, inspectorate);
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка при получении заполненого шаблона Уведомление об отказе в приеме документов Удостоверения! ", ex);
        }
    }

    private static void PrintAnswerNegativeCertificate(EPGUCertificateIssueStatement statement, EPGUStatementStatus status, Inspector inspector,
        Inspectorate inspectorate)
    {
        object word = null, doc = null;
        try
        {
            word = PrintHtmlHelper.OpenWorkbook();
            doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfFailureCertificateSign, ref word);
            PrintAnswerCertificateMoscowRegionCommon(word, doc, statement, status, inspector, inspectorate);
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка при получении заполненого шаблона Уведомление об отказе в предоставлении услуги Удостоверения! ", ex);
        }
    }

    /// <summary>
    /// Certificate filler shared by both certificate refusals. It adds the applicant's address and
    /// phone and the inspectorate's phone to the common fields.
    /// </summary>
    private static void PrintAnswerCertificateMoscowRegionCommon(object word, object doc, EPGUCertificateIssueStatement statement, EPGUStatementStatus status, Inspector inspector,
        Inspectorate inspectorate)
    {
        try
        {
            //атрибуты документа ответа
            PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
            // ADDRESS_PHONE appends the phone prefix and the applicant's phone only when
            // PhysicalPhone is non-empty; otherwise it holds the address alone. The phone comes
            // from the physical fields even for a juridical statement.
            PrintHtmlHelper.SetTemplate(doc, word, "ADDRESS_PHONE", GetAddress(statement) + (string.IsNullOrEmpty(statement.PhysicalPhone) ? string.Empty : ", тел. " + statement.PhysicalPhone));
            PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
            PrintHtmlHelper.SetTemplate(doc, word, "STATUSNOTE", status.AdditionalNote);
            PrintHtmlHelper.SetTemplate(doc, word, "DAY", $"{DateTime.Now:dd}");
            PrintHtmlHelper.SetTemplate(doc, word, "MONTH", DateHelper.GetStringMonth(DateTime.Now.Month));
            PrintHtmlHelper.SetTemplate(doc, word, "YEAR", $"{DateTime.Now:yy}");
            PrintHtmlHelper.SetTemplate(doc, word, "POSITION", inspector.Post);
            PrintHtmlHelper.SetTemplate(doc, word, "INPECTIONNAME", inspector.InitialsName);
            // PHONE is empty text when the inspectorate has no number. Otherwise it holds the
            // number after the same prefix used for the applicant.
            PrintHtmlHelper.SetTemplate(doc, word, "PHONE", string.IsNullOrEmpty(inspectorate.PhoneNumber) ? string.Empty : ", тел. " + inspectorate.PhoneNumber);
            PrintHtmlHelper.ReleaseWord(word);
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка при заполнении шаблона Уведомление об отказе услуги Удостоверения! ", ex);
        }
    }

    /// <summary>
    /// Attraction counterpart of the lookup-and-branch entry points. Neither branch passes an
    /// operation type, so the filler ticks only p6.
    /// </summary>
    public void PrintAnswerAttraction(EPGUStatementStatus item, Inspector inspector, bool isReceivingDocuments = false)
    {
      using (UnitOfWork unitOfWork = new UnitOfWork(false))
      {
        EPGUAttractionStatement statement = new EPGUAttractionStatementDAO(unitOfWork).GetByPguId(item.Object_Id);

        if (isReceivingDocuments)
        {
          PrintAnswerNegativeAttractionInReceivingDocuments(statement, item, inspector);
        }
        else
        {
          PrintAnswerNegativeAttraction(statement, item, inspector);
        }
      }
    }

    private static void PrintAnswerNegativeAttractionInReceivingDocuments(EPGUAttractionStatement statement, EPGUStatementStatus status, Inspector inspector)
    {
      object word = null, doc = null;
      try
      {
        word = PrintHtmlHelper.OpenWorkbook();
        doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfFailureOfReceiptOfDocumentsAttractionSign, ref word);
        PrintAnswerAttractionNegativeMoscowRegionCommon(word, doc, statement, status, inspector);
      }
      catch (Exception ex)
      {
        throw new Exception("Ошибка при получении заполненого шаблона Уведомление об отказе в приеме документов Аттракционы! ", ex);
      }
    }

  private static void PrintAnswerNegativeAttraction(EPGUAttractionStatement statement, EPGUStatementStatus status, Inspector inspector)
  {
    object word = null, doc = null;
    try
    {
      word = PrintHtmlHelper.OpenWorkbook();
      doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfFailureAttractionSign, ref word);
      PrintAnswerAttractionNegativeMoscowRegionCommon(word, doc, statement, status, inspector);
    }
    catch (Exception ex)
    {
      throw new Exception("Ошибка при получении заполненого шаблона Уведомление об отказе в предоставлении услуги Аттракционы! ", ex);
    }
  }

    /// <summary>
    /// Takes the statement directly, so it opens no UnitOfWork and the caller must already have
    /// loaded it. No operation type or suspension flag is passed, so only p6 is ticked.
    /// </summary>
    public void Print50NoticeOfServiceSuspensionNotifications(EPGUAttractionStatement statement, EPGUStatementStatus status, Inspector inspector)
    {
        object word = null, doc = null;
        try
        {
            word = PrintHtmlHelper.OpenWorkbook();
            doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfServiceSuspensionNotificationsSign, ref word);
            PrintAnswerAttractionNegativeMoscowRegionCommon(word, doc, statement, status, inspector);
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка при получении заполненого шаблона Уведомление об приостановление оказания услуги Аттракционы! ", ex);
        }
    }

    /// <summary>
    /// Shared by every attraction notice. operationType and isSuspension arrive only from
    /// Print50NoticeOfServiceResult; every other caller leaves both null.
    /// </summary>
    private static void PrintAnswerAttractionNegativeMoscowRegionCommon(object word, object doc, EPGUAttractionStatement statement, 
            EPGUStatementStatus status, Inspector inspector, long? operationType = null, bool? isSuspension = null)
    {
        try
        {
            //атрибуты документа ответа

            PrintHtmlHelper.SetTemplate(doc, word, "FULLNAME", GetFullName(statement));
            PrintHtmlHelper.SetTemplate(doc, word, "ADDRESS_PHONE", GetAddress(statement) + (string.IsNullOrEmpty(statement.PhysicalPhone) ? string.Empty : ", тел. " + statement.PhysicalPhone));
            // The ?. operator means a null AttractionMark or WorkNumber is passed on as null
            // instead of throwing.
            PrintHtmlHelper.SetTemplate(doc, word, "ATTRACTION", statement.AttractionMark?.Trim());
            PrintHtmlHelper.SetTemplate(doc, word, "WORKNUMBER", statement.WorkNumber?.Trim());
            PrintHtmlHelper.SetTemplate(doc, word, "DAY", $"{DateTime.Now:dd}");
            PrintHtmlHelper.SetTemplate(doc, word, "MONTH", DateHelper.GetStringMonth(DateTime.Now.Month));
            PrintHtmlHelper.SetTemplate(doc, word, "YEAR", $"{DateTime.Now:yy}");
            PrintHtmlHelper.SetTemplate(doc, word, "CAUSE", status.Note);
            PrintHtmlHelper.SetTemplate(doc, word, "STATUSNOTE", status.AdditionalNote);
            PrintHtmlHelper.SetTemplate(doc, word, "POSITION", inspector.Post);
            PrintHtmlHelper.SetTemplate(doc, word, "INPECTIONNAME", inspector.InitialsName);

            // "x" marks a ticked box and the HTML entity an unticked one. Every box gets one of
            // the two, so no placeholder is left unfilled.
            var ticked = "x";
            var unticked = "&uml;";
            // If either argument is set, the boxes follow the arguments and p6 is unticked; if
            // both are null, only p6 is ticked. isSuspension true ticks p2 and blocks p1, p3, p4
            // and p5. Example: operationType 95 with isSuspension false ticks only p3. The same
            // type with isSuspension true ticks only p2. A type matching no box, with isSuspension
            // null, leaves all six boxes unticked.
            if (operationType != null || isSuspension != null)
            {
                PrintHtmlHelper.SetTemplate(doc, word, "p1", operationType == 1L && isSuspension != true ? ticked : unticked);
                PrintHtmlHelper.SetTemplate(doc, word, "p2", isSuspension == true ? ticked : unticked);
                PrintHtmlHelper.SetTemplate(doc, word, "p3", operationType == 95L && isSuspension != true ? ticked : unticked);
                // p4 compares against the platform constant, while p1, p3 and p5 compare against
                // literal values.
                PrintHtmlHelper.SetTemplate(doc, word, "p4", operationType == PlatformOperationTypeConsts.AttractionDeregistrationOperation && isSuspension != true ? ticked : unticked);
                PrintHtmlHelper.SetTemplate(doc, word, "p5", operationType == 94L && isSuspension != true ? ticked : unticked);
                PrintHtmlHelper.SetTemplate(doc, word, "p6", unticked);
            }
            else
            {
                PrintHtmlHelper.SetTemplate(doc, word, "p1", unticked);
                PrintHtmlHelper.SetTemplate(doc, word, "p2", unticked);
                PrintHtmlHelper.SetTemplate(doc, word, "p3", unticked);
                PrintHtmlHelper.SetTemplate(doc, word, "p4", unticked);
                PrintHtmlHelper.SetTemplate(doc, word, "p5", unticked);
                PrintHtmlHelper.SetTemplate(doc, word, "p6", ticked);
            }

            PrintHtmlHelper.ReleaseWord(word);
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка при заполнении шаблона Уведомления Аттракционы! ", ex);
        }
    }

    /// <summary>
    /// Registration version of the suspension notice. It uses the registration filler and, like the
    /// other variants that receive a statement, opens no UnitOfWork.
    /// </summary>
    public void Print50NoticeOfServiceSuspensionRegistration(EPGUCarRegistrationStatement statement,
            EPGUStatementStatus status, Inspector inspector)
    {
        object word, doc;
        try
        {
            word = PrintHtmlHelper.OpenWorkbook();
            doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfServiceSuspensionRegistrationSign, ref word);
            PrintAnswerCarNegativeMoscowRegionCommon(word, doc, statement, status, inspector);
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка при получении заполненого шаблона Уведомление приостановление оказания услуги Регистрация! ", ex);
        }
    }

    /// <summary>
    /// The only caller that forwards operationType and isSuspension, so only this notice's boxes
    /// can reflect the operation. With both left at their null defaults, it prints with p6 ticked
    /// like the rest.
    /// </summary>
    public void Print50NoticeOfServiceResult(EPGUAttractionStatement statement, EPGUStatementStatus status,
        Inspector inspector, long? operationType = null, bool? isSuspension = null)
    {
        object word, doc;
        try
        {
            word = PrintHtmlHelper.OpenWorkbook();
            doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfServiceResultSign, ref word);
            PrintAnswerAttractionNegativeMoscowRegionCommon(word, doc, statement, status, inspector, operationType, isSuspension);
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка при получении заполненого шаблона Выдача справки Аттракционы! ", ex);
        }
    }

    /// <summary>
    /// Passes no operation type, so p4 stays unticked and p6 is ticked, the same as the other
    /// attraction notices.
    /// </summary>
    public void Print50NoticeOfServiceDeregistrationResult(EPGUAttractionStatement statement, EPGUStatementStatus status,
        Inspector inspector)
    {
        object word, doc;
        try
        {
            word = PrintHtmlHelper.OpenWorkbook();
            doc = PrintHtmlHelper.GetDoc(PrintTypeConsts.Print50NoticeOfServiceDeregistrationResultSign, ref word);
            PrintAnswerAttractionNegativeMoscowRegionCommon(word, doc, statement, status, inspector);
        }
        catch (Exception ex)
        {
            throw new Exception("Ошибка при получении заполненого шаблона Уведомление о прикращение регистрации Аттракциона! ", ex);
        }
    }

    #region Методы


    /// <summary>
    /// Получение полного ФИО
    /// </summary>
    private static string GetFullName(IEPGUStatement statement)
    {
      string fullName = string.Empty;

      // The personal name is used only when IsPhysical is true and a surname or first name is
      // present. Otherwise JuridicalName is used, or empty text if that is empty too. The parts
      // are joined with single spaces and only the ends are trimmed, so a surname and middle name
      // with no first name leave two spaces between them.
      if (statement.IsPhysical == true &&
          (!string.IsNullOrEmpty(statement.PhysicalSurname) ||
              !string.IsNullOrEmpty(statement.PhysicalFirstname)))
        fullName = $"{statement.PhysicalSurname} {statement.PhysicalFirstname} {statement.PhysicalMiddlename}".Trim();
      else if (!string.IsNullOrEmpty(statement.JuridicalName))
        fullName = statement.JuridicalName;

      return fullName;
    }

    /// <summary>
    /// Получение Адреса
    /// </summary>
    private static string GetAddress(IEPGUStatement statement)
    { 
      // Any IsPhysical value other than true, including null, takes the juridical fields. Each
      // branch joins two interpolated strings, and Trim(',') applies only to the second. The first
      // part therefore keeps all its commas, and empty fields show there as adjacent commas.
      string address = statement.IsPhysical != true ? $"{statement.JuridicalIndex},{statement.JuridicalDistrict},{statement.JuridicalRegionDistrict},{statement.JuridicalCity}," + $"{statement.JuridicalVillage},{statement.JuridicalStreet},{statement.JuridicalHouseNumber},{statement.JuridicalBuilding},{statement.JuridicalApartmentNumber}".Trim(',') : $"{statement.PhysicalIndex},{statement.PhysicalDistrict},{statement.PhysicalRegionDistrict},{statement.PhysicalCity}," + $"{statement.PhysicalVillage},{statement.PhysicalStreet},{statement.PhysicalHouseNumber},{statement.PhysicalBuilding},{statement.PhysicalApartmentNumber}".Trim(',');

      // The joined text goes to RemoveCommas with removeMultipleCommas set, and that call's result
      // is returned as the address.
      return BLL.Common.Parsers.StringParserAdapter.RemoveCommas(address, removeMultipleCommas: true);
    }
    #endregion

  }
}
