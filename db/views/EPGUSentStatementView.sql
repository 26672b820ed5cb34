-- Register of the statement sends, with the service group and inspectorate names.
CREATE VIEW "EPGUSentStatementView" AS
SELECT s."Id", s."PguId", s."EPGUServiceGroup_Id", g."Name" AS "EPGUServiceGroupName",
       s."Inspectorate_Id", i."Name" AS "InspectorateName", s."CreateDate", s."SendStatus", s."ErrorText"
FROM "EPGUSentStatement" s
LEFT JOIN "EPGUServiceGroup" g ON g."Id" = s."EPGUServiceGroup_Id"
LEFT JOIN "Inspectorate" i ON i."Id" = s."Inspectorate_Id";
