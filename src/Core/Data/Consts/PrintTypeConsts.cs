/*
 * Names the print form templates. Each value equals its constant's name and is passed as the type
 * to PrintHtmlHelper.GetDoc, which opens the file of that name with .html in Templates.
 * ReleaseWord also uses the value as the output file name prefix. Renaming a value therefore means
 * renaming its template file too.
 */
namespace IS.DaldeNia.Core.Data.Consts
{
    /// <summary>
    /// Печатные формы: каждое значение - имя HTML-шаблона в папке Templates (без расширения).
    /// </summary>
    public static class PrintTypeConsts
    {
        // Ответы на запрос информации (63)
        public const string Print63RequestInfoAttraction = "Print63RequestInfoAttraction";
        /// <summary>
        /// Each form in this group has a separate Empty template alongside it, and the caller
        /// decides which of the pair is printed.
        /// </summary>
        public const string Print63RequestInfoAttractionEmpty = "Print63RequestInfoAttractionEmpty";
        public const string Print63RequestInfoCar = "Print63RequestInfoCar";
        public const string Print63RequestInfoCarEmpty = "Print63RequestInfoCarEmpty";

        // Уведомления региона 50
        public const string Print50NoticeOfFailureOfReceiptOfDocumentsRegistrationSign = "Print50NoticeOfFailureOfReceiptOfDocumentsRegistrationSign";
        /// <summary>
        /// Region 50 names end in Sign and region 77 names in Html. The suffix is part of the
        /// template file name, for example Print50NoticeOfFailureRegistrationSign.html.
        /// </summary>
        public const string Print50NoticeOfFailureRegistrationSign = "Print50NoticeOfFailureRegistrationSign";
        /// <summary>
        /// Certificate and attraction notices repeat the registration pair: one template for
        /// failure of receipt of documents and one for failure.
        /// </summary>
        public const string Print50NoticeOfFailureOfReceiptOfDocumentsCertificateSign = "Print50NoticeOfFailureOfReceiptOfDocumentsCertificateSign";
        public const string Print50NoticeOfFailureCertificateSign = "Print50NoticeOfFailureCertificateSign";
        public const string Print50NoticeOfFailureOfReceiptOfDocumentsAttractionSign = "Print50NoticeOfFailureOfReceiptOfDocumentsAttractionSign";
        public const string Print50NoticeOfFailureAttractionSign = "Print50NoticeOfFailureAttractionSign";
        /// <summary>
        /// Suspension has two templates, one for notifications and one for registration.
        /// </summary>
        public const string Print50NoticeOfServiceSuspensionNotificationsSign = "Print50NoticeOfServiceSuspensionNotificationsSign";
        public const string Print50NoticeOfServiceSuspensionRegistrationSign = "Print50NoticeOfServiceSuspensionRegistrationSign";
        /// <summary>
        /// There are two result templates, a general one and one for deregistration.
        /// </summary>
        public const string Print50NoticeOfServiceResultSign = "Print50NoticeOfServiceResultSign";
        public const string Print50NoticeOfServiceDeregistrationResultSign = "Print50NoticeOfServiceDeregistrationResultSign";

        // Решения региона 77
        public const string Print77NoticeOfFailureInReceivingDocumentsCarHtml = "Print77NoticeOfFailureInReceivingDocumentsCarHtml";
        /// <summary>
        /// In region 77 the failure templates go by subject: car, certificate, checkup and
        /// attraction each have a failure template and a failure-in-receiving-documents template.
        /// </summary>
        public const string Print77NoticeOfFailureCarHtml = "Print77NoticeOfFailureCarHtml";
        public const string Print77NoticeOfFailureInReceivingDocumentsCertificateHtml = "Print77NoticeOfFailureInReceivingDocumentsCertificateHtml";
        public const string Print77NoticeOfFailureCertificateHtml = "Print77NoticeOfFailureCertificateHtml";
        public const string Print77NoticeOfFailureCheckupHtml = "Print77NoticeOfFailureCheckupHtml";
        public const string Print77NoticeOfFailureInReceivingDocumentsCheckupHtml = "Print77NoticeOfFailureInReceivingDocumentsCheckupHtml";
        /// <summary>
        /// The positive attraction notices differ by case: registration, renewal, temporary
        /// registration, Grz duplicate, Svr duplicate, information and deregistration.
        /// </summary>
        public const string Print77NoticeOfPositiveAttractionRegistrationHtml = "Print77NoticeOfPositiveAttractionRegistrationHtml";
        public const string Print77NoticeOfPositiveAttractionRegistrationRenewHtml = "Print77NoticeOfPositiveAttractionRegistrationRenewHtml";
        public const string Print77NoticeOfPositiveAttractionTempRegistrationHtml = "Print77NoticeOfPositiveAttractionTempRegistrationHtml";
        public const string Print77NoticeOfPositiveAttractionRegistrationGrzDuplicateHtml = "Print77NoticeOfPositiveAttractionRegistrationGrzDuplicateHtml";
        public const string Print77NoticeOfPositiveAttractionRegistrationSvrDuplicateHtml = "Print77NoticeOfPositiveAttractionRegistrationSvrDuplicateHtml";
        public const string Print77NoticeOfPositiveAttractionRegistrationInfoHtml = "Print77NoticeOfPositiveAttractionRegistrationInfoHtml";
        public const string Print77NoticeOfPositiveAttractionDeregistrationHtml = "Print77NoticeOfPositiveAttractionDeregistrationHtml";
        public const string Print77NoticeOfFailureAttractionHtml = "Print77NoticeOfFailureAttractionHtml";
        public const string Print77NoticeOfFailureInReceivingDocumentsAttractionHtml = "Print77NoticeOfFailureInReceivingDocumentsAttractionHtml";
        /// <summary>
        /// These last three have no matching failure template.
        /// </summary>
        public const string Print77DecisionAboutSuspensionHtml = "Print77DecisionAboutSuspensionHtml";
        public const string Print77NoticeOfPositiveCertificateHtml = "Print77NoticeOfPositiveCertificateHtml";
        public const string Print77NoticeOfPartiallyPositiveHtml = "Print77NoticeOfPartiallyPositiveHtml";
    }
}
