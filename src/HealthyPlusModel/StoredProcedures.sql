-- Stored procedures that the service layer calls through FromSqlRaw("EXECUTE dbo.SP_... ").
-- Run on SQL Server as they are. Each body is one plain SELECT that reads the same on SQLite,
-- where tests use SqlServerStandIn.StoredProcedureInterceptor to run it in place of the call.
-- Keep table names unqualified inside the bodies (no dbo.): SQLite has no dbo schema.

CREATE PROCEDURE dbo.SP_GetMangerModule
    @ClinicId int
AS
SELECT m.ModuleId AS ModuleId,
       m.ParentId AS ParentId,
       m.Name AS Name,
       CASE WHEN EXISTS (SELECT 1 FROM ClinicModules AS cm
                         WHERE cm.ClinicId = @ClinicId AND cm.ModuleId = m.ModuleId)
            THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END AS IsSelected
FROM Modules AS m
ORDER BY m.ModuleId;
GO

CREATE PROCEDURE dbo.SP_GetUserModule
    @ClinicId int,
    @ClinicUserId nvarchar(450)
AS
SELECT cm.ClinicModuleId AS ClinicModuleId,
       m.ModuleId AS ModuleId,
       m.ParentId AS ParentId,
       m.Name AS Name,
       CASE WHEN EXISTS (SELECT 1 FROM ClinicUserClinicModules AS cucm
                         WHERE cucm.ClinicUserId = @ClinicUserId
                           AND cucm.ClinicModuleId = cm.ClinicModuleId)
            THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END AS IsSelected
FROM ClinicModules AS cm
INNER JOIN Modules AS m ON m.ModuleId = cm.ModuleId
WHERE cm.ClinicId = @ClinicId
ORDER BY m.ModuleId;
GO

CREATE PROCEDURE dbo.SP_GetRoleModule
    @ClinicId int,
    @ClinicRoleId int
AS
SELECT cm.ClinicModuleId AS ClinicModuleId,
       m.ModuleId AS ModuleId,
       m.ParentId AS ParentId,
       m.Name AS Name,
       CASE WHEN EXISTS (SELECT 1 FROM ClinicRoleClinicModules AS crcm
                         WHERE crcm.ClinicRoleId = @ClinicRoleId
                           AND crcm.ClinicModuleId = cm.ClinicModuleId)
            THEN CAST(1 AS bit) ELSE CAST(0 AS bit) END AS IsSelected
FROM ClinicModules AS cm
INNER JOIN Modules AS m ON m.ModuleId = cm.ModuleId
WHERE cm.ClinicId = @ClinicId
ORDER BY m.ModuleId;
GO
