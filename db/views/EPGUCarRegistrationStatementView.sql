-- Statements for car registration, as the list of the registration service shows them.
CREATE VIEW "EPGUCarRegistrationStatementView" AS
SELECT r."Id", r."PguId", r."ServiceCode", r."StatementDate", r."Inspectorate"
FROM "EPGUCarRegistrationStatement" r;
