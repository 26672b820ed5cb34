-- Cars of the checkup statements with their checkup result (0 when there is none).
CREATE VIEW "EPGUCheckupCarView" AS
SELECT c."Id", c."CarName", c."Mark", c."Grz", COALESCE(c."CheckupResultConst", 0) AS "CheckupResultConst"
FROM "EPGUCheckupCar" c;
