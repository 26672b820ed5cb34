-- Portal offices mapped to inspectorates, with the inspectorate's code and name.
CREATE VIEW "EPGUInspectorateMappingViewNew" AS
SELECT m."Id", m."EPGUOfficeCode", m."Inspectorate_Id", i."Code" AS "InspectorateCode", i."Name" AS "InspectorateName"
FROM "EPGUInspectorateMapping" m
JOIN "Inspectorate" i ON i."Id" = m."Inspectorate_Id";
