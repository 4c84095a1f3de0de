-- The database of evberia.ClientManager.DataAccess on PostgreSQL (it stands in for the SQL Server
-- the layer was written for). One function per stored procedure that MsSqlBroker/DbRequests.cs calls,
-- in schema dbo, with the parameter names it sends (without "@") and the result columns the entities map.
CREATE SCHEMA dbo;

CREATE TABLE dbo.version (ver_major int NOT NULL, ver_minor int NOT NULL, ver_build int NOT NULL);
INSERT INTO dbo.version VALUES (2, 0, 9);

CREATE TABLE dbo.groups (
  group_id serial PRIMARY KEY, customer_id int NOT NULL, name varchar(50), description varchar(80),
  next_content int, current_content int);

-- rows come from terminal registration; this layer links them to groups and keeps their state
CREATE TABLE dbo.terminals (
  terminal_id varchar(30) PRIMARY KEY, customer_id int NOT NULL, group_id int,
  location_name varchar(50), license varchar(80), time_zone_index int,
  package_name varchar(50), package_version int, unit_summary_state varchar(150),
  current_unit_summary_state varchar(150), force_update int NOT NULL DEFAULT 0);

CREATE TABLE dbo.packages (
  package_id serial PRIMARY KEY, customer_id int NOT NULL, name varchar(50) NOT NULL,
  parent_package_name varchar(50), is_master boolean NOT NULL DEFAULT false, description varchar(80),
  total_units int NOT NULL DEFAULT 0, used_count int NOT NULL DEFAULT 0,
  creation_date timestamp NOT NULL DEFAULT localtimestamp, update_parent boolean NOT NULL DEFAULT false,
  assign_parent boolean NOT NULL DEFAULT false, download_time timestamp, play_time timestamp,
  parent_packages_id varchar(4000), UNIQUE (customer_id, name));

CREATE TABLE dbo.assignments (
  assignment_id serial PRIMARY KEY, group_id int NOT NULL, package_id int NOT NULL,
  package_version int NOT NULL, download_time timestamp, play_time timestamp,
  run_after_download int NOT NULL DEFAULT 0);

CREATE TABLE dbo.statistics (
  terminal_id varchar(30) NOT NULL, package_id int, package_name varchar(50) NOT NULL, version int NOT NULL,
  unit_name varchar(50) NOT NULL, unit_type varchar(50), content_type varchar(80),
  begin_download_time timestamp, end_download_time timestamp, install_time timestamp, play_time timestamp,
  UNIQUE (terminal_id, package_name, version, unit_name));

CREATE TABLE dbo.screenshots (
  terminal_id varchar(30) PRIMARY KEY, customer_id int NOT NULL, picture bytea,
  updated_time timestamp NOT NULL DEFAULT localtimestamp);

CREATE VIEW dbo.group_list AS
  SELECT g.*, (SELECT count(*)::int FROM dbo.terminals t WHERE t.group_id = g.group_id) AS total_terminals
  FROM dbo.groups g;

CREATE VIEW dbo.assignment_list AS
  SELECT a.assignment_id, a.package_id, a.package_version, p.name AS package_name,
    p.description AS package_description, a.download_time, a.play_time, a.run_after_download
  FROM dbo.assignments a LEFT JOIN dbo.packages p ON p.package_id = a.package_id;

-- Groups

CREATE FUNCTION dbo.GetGroups("CustomerId" int) RETURNS SETOF dbo.group_list LANGUAGE sql AS $$
  SELECT * FROM dbo.group_list WHERE customer_id = "CustomerId" ORDER BY group_id $$;

CREATE FUNCTION dbo.GetGroupsOfAssignedPackage("PackageId" int) RETURNS SETOF dbo.group_list LANGUAGE sql AS $$
  SELECT * FROM dbo.group_list g WHERE EXISTS (SELECT 1 FROM dbo.assignments a
    WHERE a.package_id = "PackageId" AND a.assignment_id IN (g.current_content, g.next_content)) $$;

CREATE FUNCTION dbo.GetGroup("GroupId" int) RETURNS SETOF dbo.group_list LANGUAGE sql AS $$
  SELECT * FROM dbo.group_list WHERE group_id = "GroupId" $$;

CREATE FUNCTION dbo.GetGroupTerminals("GroupId" int) RETURNS SETOF dbo.terminals LANGUAGE sql AS $$
  SELECT * FROM dbo.terminals WHERE group_id = "GroupId" ORDER BY terminal_id $$;

CREATE FUNCTION dbo.GetGroupForTerminal("TerminalId" text) RETURNS SETOF dbo.group_list LANGUAGE sql AS $$
  SELECT g.* FROM dbo.group_list g JOIN dbo.terminals t ON t.group_id = g.group_id
  WHERE t.terminal_id = "TerminalId" $$;

CREATE FUNCTION dbo.AddTerminalToGroup("GroupId" int, "TerminalId" text) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.terminals SET group_id = "GroupId" WHERE terminal_id = "TerminalId" $$;

CREATE FUNCTION dbo.DeleteTerminalFromGroup("GroupId" int, "TerminalId" text) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.terminals SET group_id = NULL WHERE group_id = "GroupId" AND terminal_id = "TerminalId" $$;

CREATE FUNCTION dbo.DeleteAllTerminalsFromGroup("GroupId" int) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.terminals SET group_id = NULL WHERE group_id = "GroupId" $$;

CREATE FUNCTION dbo.AddGroup("Name" text, "Description" text, "CustomerId" int)
RETURNS SETOF dbo.group_list LANGUAGE sql AS $$
  WITH g AS (INSERT INTO dbo.groups (customer_id, name, description)
    VALUES ("CustomerId", "Name", "Description") RETURNING *)
  SELECT g.*, 0 FROM g $$;

CREATE FUNCTION dbo.UpdateGroup("Name" text, "Description" text, "GroupId" int) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.groups SET name = "Name", description = "Description" WHERE group_id = "GroupId" $$;

-- Packages

CREATE FUNCTION dbo.GetPackage("PackageId" int) RETURNS SETOF dbo.packages LANGUAGE sql AS $$
  SELECT * FROM dbo.packages WHERE package_id = "PackageId" $$;

CREATE FUNCTION dbo.GetPackages("CustomerId" int, "SkipChildPackages" boolean DEFAULT false)
RETURNS SETOF dbo.packages LANGUAGE sql AS $$
  SELECT * FROM dbo.packages WHERE customer_id = "CustomerId" AND (NOT "SkipChildPackages"
    OR (coalesce(trim(parent_package_name), '') = '' AND coalesce(parent_packages_id, '') = ''))
  ORDER BY name $$;

CREATE FUNCTION dbo.GetPackageByName("CustomerId" int, "Name" text) RETURNS SETOF dbo.packages LANGUAGE sql AS $$
  SELECT * FROM dbo.packages WHERE customer_id = "CustomerId" AND name = "Name" $$;

CREATE FUNCTION dbo.GetPackageId("CustomerId" int, "Name" text) RETURNS int LANGUAGE sql AS $$
  SELECT coalesce((SELECT package_id FROM dbo.packages WHERE customer_id = "CustomerId" AND name = "Name"), -1) $$;

-- children name the parent as their master (parent_package_name) or list its id in parent_packages_id
CREATE FUNCTION dbo.GetChildPackages("CustomerId" int, "ParentName" text) RETURNS SETOF dbo.packages LANGUAGE sql AS $$
  SELECT c.* FROM dbo.packages c WHERE c.customer_id = "CustomerId" AND (c.parent_package_name = "ParentName"
    OR (SELECT p.package_id::text FROM dbo.packages p WHERE p.customer_id = "CustomerId" AND p.name = "ParentName")
       = ANY (string_to_array(c.parent_packages_id, ',')))
  ORDER BY c.name $$;

CREATE FUNCTION dbo.DeletePackage("PackageId" int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM dbo.packages WHERE package_id = "PackageId" $$;

CREATE FUNCTION dbo.AddPackage("CustomerId" int, "Name" text, "Description" text, "TotalUnits" int,
  "ParentPackageName" text DEFAULT NULL, "IsMaster" boolean DEFAULT false)
RETURNS SETOF dbo.packages LANGUAGE sql AS $$
  INSERT INTO dbo.packages (customer_id, name, description, total_units, parent_package_name, is_master)
  VALUES ("CustomerId", "Name", "Description", "TotalUnits", "ParentPackageName", "IsMaster") RETURNING * $$;

CREATE FUNCTION dbo.UpdatePackage("CustomerId" int, "Name" text, "Description" text) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.packages SET description = "Description" WHERE customer_id = "CustomerId" AND name = "Name" $$;

CREATE FUNCTION dbo.UpdatePackage("CustomerId" int, "Name" text, "Description" text, "TotalUnits" int)
RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.packages SET description = "Description", total_units = "TotalUnits"
  WHERE customer_id = "CustomerId" AND name = "Name" $$;

CREATE FUNCTION dbo.UpdatePackage("CustomerId" int, "Name" text, "Description" text, "ParentPackageName" text,
  "UpdateParent" boolean, "AssignParent" boolean, "DownloadTime" timestamp, "PlayTime" timestamp,
  "ParentPackagesId" text) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.packages SET description = "Description", parent_package_name = "ParentPackageName",
    update_parent = "UpdateParent", assign_parent = "AssignParent", download_time = "DownloadTime",
    play_time = "PlayTime", parent_packages_id = "ParentPackagesId"
  WHERE customer_id = "CustomerId" AND name = "Name" $$;

CREATE FUNCTION dbo.UpdatePackageById("PackageId" int, "Name" text, "Description" text) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.packages SET name = "Name", description = "Description" WHERE package_id = "PackageId" $$;

CREATE FUNCTION dbo.UpdateUnitCount("CustomerId" int, "Name" text, "Description" text, "TotalUnits" int)
RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.packages SET description = coalesce("Description", description), total_units = "TotalUnits"
  WHERE customer_id = "CustomerId" AND name = "Name" $$;

CREATE FUNCTION dbo.AssignPackage("PackageId" int, "UnitsAssigned" int) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.packages SET used_count = used_count + "UnitsAssigned" WHERE package_id = "PackageId" $$;

CREATE FUNCTION dbo.FreePackage("PackageId" int, "UnitsAssigned" int) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.packages SET used_count = used_count - "UnitsAssigned" WHERE package_id = "PackageId" $$;

-- Assignments (content scheduled for a group) and time zones

CREATE FUNCTION dbo.GetAssignment("AssignmentID" int) RETURNS SETOF dbo.assignment_list LANGUAGE sql AS $$
  SELECT * FROM dbo.assignment_list WHERE assignment_id = "AssignmentID" $$;

CREATE FUNCTION dbo.RiseForceUpdate("TerminalId" text, "Flag" int) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.terminals SET force_update = "Flag" WHERE terminal_id = "TerminalId" $$;

CREATE FUNCTION dbo.SetNextAssignment("GroupId" int, "PackageId" int, "PackageVersion" int,
  "DownloadTime" timestamp, "PlayTime" timestamp, "RunAfterDownload" int) RETURNS void LANGUAGE sql AS $$
  WITH a AS (INSERT INTO dbo.assignments (group_id, package_id, package_version, download_time, play_time, run_after_download)
    VALUES ("GroupId", "PackageId", "PackageVersion", "DownloadTime", "PlayTime", "RunAfterDownload") RETURNING assignment_id)
  UPDATE dbo.groups SET next_content = (SELECT assignment_id FROM a) WHERE group_id = "GroupId" $$;

-- the next content becomes the current one once its play time has come for every terminal of the group
CREATE FUNCTION dbo.UpdateGroupCurrentNextContent("GroupId" int, "minTime" timestamp) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.groups g SET current_content = g.next_content, next_content = NULL FROM dbo.assignments a
  WHERE g.group_id = "GroupId" AND a.assignment_id = g.next_content AND a.play_time <= "minTime" $$;

-- -1: no time zone known (the caller then uses the server's time)
CREATE FUNCTION dbo.GetTerminalTimeZoneIndex("TerminalId" text) RETURNS int LANGUAGE sql AS $$
  SELECT coalesce((SELECT time_zone_index FROM dbo.terminals WHERE terminal_id = "TerminalId"), -1) $$;

CREATE FUNCTION dbo.GetGroupTimeZones("GroupId" int) RETURNS TABLE (time_zone_index int) LANGUAGE sql AS $$
  SELECT coalesce(time_zone_index, -1) FROM dbo.terminals WHERE group_id = "GroupId" $$;

-- Download statistics and content state

CREATE FUNCTION dbo.package_of("TerminalId" text, "PackageName" text) RETURNS int LANGUAGE sql AS $$
  SELECT p.package_id FROM dbo.packages p JOIN dbo.terminals t ON t.customer_id = p.customer_id
  WHERE t.terminal_id = "TerminalId" AND p.name = "PackageName" $$;

CREATE FUNCTION dbo.StartDownload("TerminalId" text, "PackageName" text, "PackageVersion" int) RETURNS void LANGUAGE sql AS $$
  DELETE FROM dbo.statistics
  WHERE terminal_id = "TerminalId" AND package_name = "PackageName" AND version = "PackageVersion" $$;

CREATE FUNCTION dbo.BeginDownloadUnit("TerminalId" text, "PackageName" text, "PackageVersion" int, "UnitName" text)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO dbo.statistics (terminal_id, package_id, package_name, version, unit_name, begin_download_time)
  VALUES ("TerminalId", dbo.package_of("TerminalId", "PackageName"), "PackageName", "PackageVersion", "UnitName", localtimestamp)
  ON CONFLICT (terminal_id, package_name, version, unit_name)
  DO UPDATE SET begin_download_time = EXCLUDED.begin_download_time, end_download_time = NULL $$;

CREATE FUNCTION dbo.EndDownloadUnit("TerminalId" text, "PackageName" text, "PackageVersion" int, "UnitName" text)
RETURNS void LANGUAGE sql AS $$
  INSERT INTO dbo.statistics (terminal_id, package_id, package_name, version, unit_name, end_download_time)
  VALUES ("TerminalId", dbo.package_of("TerminalId", "PackageName"), "PackageName", "PackageVersion", "UnitName", localtimestamp)
  ON CONFLICT (terminal_id, package_name, version, unit_name)
  DO UPDATE SET end_download_time = EXCLUDED.end_download_time $$;

-- the terminal now holds this package version
CREATE FUNCTION dbo.FinishDownload("TerminalId" text, "PackageName" text, "PackageVersion" int) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.terminals SET package_name = "PackageName", package_version = "PackageVersion"
  WHERE terminal_id = "TerminalId" $$;

CREATE FUNCTION dbo.UpdateUnitSummaryState("TerminalId" text, "State" text) RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.terminals SET unit_summary_state = "State" WHERE terminal_id = "TerminalId" $$;

CREATE FUNCTION dbo.UpdateUnitSummaryStateEx("TerminalId" text, "State" text, "FlagNextContentState" int)
RETURNS void LANGUAGE sql AS $$
  UPDATE dbo.terminals SET
    unit_summary_state = CASE WHEN "FlagNextContentState" = 1 THEN "State" ELSE unit_summary_state END,
    current_unit_summary_state = CASE WHEN "FlagNextContentState" = 1 THEN current_unit_summary_state ELSE "State" END
  WHERE terminal_id = "TerminalId" $$;

CREATE FUNCTION dbo.GetTerminalStatistic("TerminalId" text, "PackageName" text, "PackageVersion" int)
RETURNS SETOF dbo.statistics LANGUAGE sql AS $$
  SELECT * FROM dbo.statistics
  WHERE terminal_id = "TerminalId" AND package_name = "PackageName" AND version = "PackageVersion"
  ORDER BY unit_name $$;

-- one unit's state; DropOldContent: the terminal has dropped the content of other packages/versions
CREATE FUNCTION dbo.ReplyContentState("DropOldContent" boolean, "TerminalId" text, "PackageName" text,
  "PackageVersion" int, "UnitName" text, "UnitType" text, "BeginDownloadTime" timestamp,
  "EndDownloadTime" timestamp, "InstallTime" timestamp, "PlayTime" timestamp) RETURNS void LANGUAGE sql AS $$
  DELETE FROM dbo.statistics WHERE "DropOldContent" AND terminal_id = "TerminalId"
    AND (package_name <> "PackageName" OR version <> "PackageVersion");
  INSERT INTO dbo.statistics (terminal_id, package_id, package_name, version, unit_name, unit_type,
    begin_download_time, end_download_time, install_time, play_time)
  VALUES ("TerminalId", dbo.package_of("TerminalId", "PackageName"), "PackageName", "PackageVersion", "UnitName",
    "UnitType", "BeginDownloadTime", "EndDownloadTime", "InstallTime", "PlayTime")
  ON CONFLICT (terminal_id, package_name, version, unit_name) DO UPDATE SET unit_type = EXCLUDED.unit_type,
    begin_download_time = EXCLUDED.begin_download_time, end_download_time = EXCLUDED.end_download_time,
    install_time = EXCLUDED.install_time, play_time = EXCLUDED.play_time $$;

-- older per-unit statistic call (TerminalManager); "Val" = rows written
CREATE FUNCTION dbo.UpdateStatistic("CustomerId" int, "TerminalId" text, "PackageId" int, "UnitName" text,
  "UnitType" text, "Version" int, "ContentType" text, "BeginDownloadTime" timestamp, "EndDownloadTime" timestamp,
  "InstallTime" timestamp, "PlayTime" timestamp, OUT "Val" int) LANGUAGE plpgsql AS $$
BEGIN
  INSERT INTO dbo.statistics (terminal_id, package_id, package_name, version, unit_name, unit_type, content_type,
    begin_download_time, end_download_time, install_time, play_time)
  SELECT "TerminalId", package_id, name, "Version", "UnitName", "UnitType", "ContentType",
    "BeginDownloadTime", "EndDownloadTime", "InstallTime", "PlayTime"
  FROM dbo.packages WHERE package_id = "PackageId" AND customer_id = "CustomerId"
  ON CONFLICT (terminal_id, package_name, version, unit_name) DO UPDATE SET unit_type = EXCLUDED.unit_type,
    content_type = EXCLUDED.content_type, begin_download_time = EXCLUDED.begin_download_time,
    end_download_time = EXCLUDED.end_download_time, install_time = EXCLUDED.install_time,
    play_time = EXCLUDED.play_time;
  GET DIAGNOSTICS "Val" = ROW_COUNT;
END $$;

-- Screenshots

CREATE FUNCTION dbo.UploadScreenshot("CustomerId" int, "Picture" bytea, "TerminalId" text) RETURNS void LANGUAGE sql AS $$
  INSERT INTO dbo.screenshots (terminal_id, customer_id, picture, updated_time)
  VALUES ("TerminalId", "CustomerId", "Picture", localtimestamp)
  ON CONFLICT (terminal_id) DO UPDATE SET customer_id = EXCLUDED.customer_id, picture = EXCLUDED.picture,
    updated_time = EXCLUDED.updated_time $$;

CREATE FUNCTION dbo.GetScreenshot("TerminalId" text, "CustomerId" int DEFAULT NULL)
RETURNS SETOF dbo.screenshots LANGUAGE sql AS $$
  SELECT * FROM dbo.screenshots
  WHERE terminal_id = "TerminalId" AND ("CustomerId" IS NULL OR customer_id = "CustomerId") $$;

CREATE FUNCTION dbo.GetScreenshots("CustomerId" int) RETURNS SETOF dbo.screenshots LANGUAGE sql AS $$
  SELECT * FROM dbo.screenshots WHERE customer_id = "CustomerId" ORDER BY terminal_id $$;

CREATE FUNCTION dbo.DeleteScreenshot("CustomerId" int, "TerminalId" text) RETURNS void LANGUAGE sql AS $$
  DELETE FROM dbo.screenshots WHERE customer_id = "CustomerId" AND terminal_id = "TerminalId" $$;
