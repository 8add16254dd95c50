-- Help-desk database (MariaDB): the tables, and the stored procedure that saves a new case.
CREATE TABLE Users (UserLoginName VARCHAR(50) PRIMARY KEY, UserFullName VARCHAR(100), UserMail VARCHAR(100),
  UserTelephone VARCHAR(30), UserMobile VARCHAR(30), UserHandler BOOLEAN NOT NULL DEFAULT FALSE,
  UserDecisionMaker BOOLEAN NOT NULL DEFAULT FALSE, UserAdministrator BOOLEAN NOT NULL DEFAULT FALSE);
CREATE TABLE CaseGroups (CaseGroupID INT AUTO_INCREMENT PRIMARY KEY, CaseGroupName VARCHAR(100));
CREATE TABLE Cases (CaseID INT AUTO_INCREMENT PRIMARY KEY, CaseUniqueId VARCHAR(40), CaseName VARCHAR(200),
  CaseDescription TEXT, CaseSolution TEXT, CaseStatus INT NOT NULL DEFAULT 0, CasePriority INT NOT NULL DEFAULT 2,
  CaseGroupID INT, CaseCategory1 VARCHAR(100), CaseCategory2 VARCHAR(100), CaseCategory3 VARCHAR(100),
  CaseReportedBy VARCHAR(50), CaseAssignedTo VARCHAR(50), CaseCalcDate DATETIME, CaseCreated DATETIME,
  CaseNotify BOOLEAN NOT NULL DEFAULT FALSE, CaseNotifyMail VARCHAR(100));
CREATE TABLE CaseContacts (CaseID INT, UserLoginName VARCHAR(50), CaseHandler BOOLEAN NOT NULL DEFAULT FALSE,
  CaseDecisionMaker BOOLEAN NOT NULL DEFAULT FALSE);
CREATE TABLE CaseEvents (CaseID INT, EventTime DATETIME, EventUser VARCHAR(50), EventText TEXT);
CREATE TABLE Documents (DocumentId VARCHAR(40) PRIMARY KEY, DocumentName VARCHAR(200), DocumentPath VARCHAR(300));
CREATE TABLE DocLinks (DocumentId VARCHAR(40), LinkType VARCHAR(10), LinkId VARCHAR(40));
CREATE TABLE CaseDevices (CaseID INT, DeviceName VARCHAR(100));
CREATE TABLE Inventory (InventoryName VARCHAR(100) PRIMARY KEY);
CREATE TABLE CaseCategories (Category1 VARCHAR(100), Category2 VARCHAR(100), Category3 VARCHAR(100));
CREATE TABLE Translations (page VARCHAR(100), `key` VARCHAR(100), LangID VARCHAR(10), Text VARCHAR(500));
CREATE TABLE Info (InfoID INT AUTO_INCREMENT PRIMARY KEY, InfoType VARCHAR(4), title VARCHAR(200), text TEXT, date DATETIME);

DELIMITER //
CREATE PROCEDURE NewCase(IN c_name VARCHAR(200), IN c_description TEXT, IN c_reportedby VARCHAR(50), IN c_groupid INT,
  IN c_category1 VARCHAR(100), IN c_category2 VARCHAR(100), IN c_category3 VARCHAR(100), IN c_uid VARCHAR(40),
  IN c_created DATETIME, IN c_notify BOOLEAN, IN c_notifymail VARCHAR(100), OUT c_id INT)
BEGIN
  INSERT INTO Cases (CaseName, CaseDescription, CaseReportedBy, CaseGroupID, CaseCategory1, CaseCategory2,
    CaseCategory3, CaseUniqueId, CaseCreated, CaseStatus, CaseNotify, CaseNotifyMail)
  VALUES (c_name, c_description, c_reportedby, c_groupid, c_category1, c_category2, c_category3, c_uid,
    c_created, 0, c_notify, c_notifymail);
  SET c_id = LAST_INSERT_ID();
END //
DELIMITER ;
