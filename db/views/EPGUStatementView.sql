-- Every statement of the module (one row per statement, whatever its kind) with its newest status.
CREATE VIEW "EPGUStatementView" AS
SELECT s."Id", s."PguId", s."ServiceCode",
       (SELECT t."ServiceGroup" FROM "EPGUServiceType" t WHERE t."ServiceCode" = s."ServiceCode" ORDER BY t."Id" LIMIT 1) AS "ServiceGroup",
       s."StatementDate", s."PhoneForSMS", s."PhysicalIdentityDocumentType", s."PhysicalIdentityDocumentNumber",
       s."MFCCorrect", s."NotFromPortal", s."HasOperation",
       st."StatusCode", tp."Name" AS "StatusName", tp."Code" AS "StatusTypeCode", tp."ReasonCode", tp."PrefixCode",
       st."StatusChangeDate"
FROM (
    SELECT r."Id", r."PguId", r."ServiceCode", r."StatementDate", NULL::text AS "PhoneForSMS",
           r."PhysicalIdentityDocumentType", r."PhysicalIdentityDocumentNumber", r."MFCCorrect", r."NotFromPortal",
           EXISTS (SELECT 1 FROM "EPGURegistrationCar" c
                   WHERE c."EPGUCarRegistrationStatement_Id" = r."Id" AND c."Operation_Id" IS NOT NULL) AS "HasOperation"
    FROM "EPGUCarRegistrationStatement" r
    UNION ALL
    SELECT c."Id", c."PguId", c."ServiceCode", c."StatementDate", NULL::text,
           c."PhysicalIdentityDocumentType", c."PhysicalIdentityDocumentNumber", c."MFCCorrect", c."NotFromPortal", NULL::boolean
    FROM "EPGUCarCheckupStatement" c
    UNION ALL
    SELECT i."Id", i."PguId", i."ServiceCode", i."StatementDate", i."PhysicalPhone",
           i."PhysicalIdentityDocumentType", i."PhysicalIdentityDocumentNumber", i."MFCCorrect", i."NotFromPortal", NULL::boolean
    FROM "EPGUCertificateIssueStatement" i
    UNION ALL
    SELECT a."Id", a."PguId", a."ServiceCode", a."StatementDate", a."PhysicalPhone",
           a."PhysicalIdentityDocumentType", a."PhysicalIdentityDocumentNumber", a."MFCCorrect", a."NotFromPortal", NULL::boolean
    FROM "EPGUAttractionStatement" a
    UNION ALL
    SELECT e."Id", e."PguId", e."ServiceCode", e."StatementDate", NULL::text, NULL::integer, NULL::text, NULL::boolean, NULL::boolean, NULL::boolean
    FROM "EPGUEducationLicenseStatement" e
    UNION ALL
    SELECT e."Id", e."PguId", e."ServiceCode", e."StatementDate", NULL::text, NULL::integer, NULL::text, NULL::boolean, NULL::boolean, NULL::boolean
    FROM "EPGUTechnicalEstimation" e
    UNION ALL
    SELECT p."Id", p."PguId", p."ServiceCode", p."StatementDate", NULL::text, NULL::integer, NULL::text, NULL::boolean, NULL::boolean, NULL::boolean
    FROM "EPGUPretentionComission" p
    UNION ALL
    SELECT t."Id", t."PguId", t."ServiceCode", t."StatementDate", NULL::text, NULL::integer, NULL::text, NULL::boolean, NULL::boolean, NULL::boolean
    FROM "EPGUTempCertificateIssueStatement" t
    UNION ALL
    SELECT t."Id", t."PguId", t."ServiceCode", t."StatementDate", NULL::text, NULL::integer, NULL::text, NULL::boolean, NULL::boolean, NULL::boolean
    FROM "EPGUTimeResolutionIssueStatement" t
    UNION ALL
    SELECT b."Id", b."PguId", b."ServiceCode", b."StatementDate", NULL::text, NULL::integer, NULL::text, NULL::boolean, NULL::boolean, NULL::boolean
    FROM "EPGUIssueBlankToManufacturer" b
    UNION ALL
    SELECT m."Id", m."PguId", m."ServiceCode", m."StatementDate", NULL::text, NULL::integer, NULL::text, NULL::boolean, NULL::boolean, NULL::boolean
    FROM "EPGUMortgageStatement" m
) s
LEFT JOIN LATERAL (
    SELECT x."StatusCode", x."StatusChangeDate"
    FROM "EPGUStatementStatus" x
    WHERE x."Object_Id" = s."PguId"
    ORDER BY x."StatusChangeDate" DESC NULLS LAST, x."Id" DESC
    LIMIT 1
) st ON TRUE
LEFT JOIN "EPGUStatementStatusType" tp ON tp."Id" = st."StatusCode";
