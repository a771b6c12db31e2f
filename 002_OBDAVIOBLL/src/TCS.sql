-- TCS database: created next to the program from this file when TCS.db does not exist
-- (DbHelperSQLite.CreateDatabase). IDs mapped onto model properties are NUMBER, which
-- System.Data.SQLite reads as System.Decimal.
CREATE TABLE tb_equip (
  equipID NUMBER NOT NULL PRIMARY KEY,
  equipName TEXT, equipGroup TEXT, equipTempCurrent TEXT, equipPercent TEXT, equipElec TEXT,
  equipTempSet TEXT, equipMode TEXT, equipValve TEXT, equipState TEXT, equipTrouble TEXT,
  equipNote TEXT, equipElecUnit TEXT, equipValveUnit TEXT, equipTempUnit TEXT, EquipErrorCode TEXT,
  equipSoftStartTime TEXT, equipTempLineType TEXT, equipAlarmTempHigh TEXT, equipAlarmTempLow TEXT,
  equpPIDF TEXT, equipWaitTime TEXT, equipWaitPercent TEXT, equipSensorLocation TEXT,
  equipStateOnOFF TEXT, equipModeRemind TEXT, equipPercentRemind TEXT, equipIsCheck TEXT,
  isEnable TEXT DEFAULT '1', ServerID TEXT, equipVoltageSV TEXT, equipVoltagePV TEXT
);

-- one column per SysSetting.strSet* name
CREATE TABLE tb_equipSet (
  ID INTEGER PRIMARY KEY,
  SetSensorType TEXT, SetTempUnit TEXT, SetSensorEnable TEXT, SetEquipEnable TEXT,
  SetTimeSequence TEXT, SetWaitTime TEXT, SetStandbyPercent TEXT, SetSoftStartTime TEXT,
  SetEquipEnableTime TEXT, SetTempPoint TEXT, SetTempPatch TEXT, SetGlueDetectAlarmData TEXT,
  SetWaitTime01 TEXT, SetStandbyPercent01 TEXT, SetStandbyPercent02 TEXT
);

CREATE TABLE tb_comSet (
  ID INTEGER PRIMARY KEY,
  ComPortName TEXT, ComBaudRate TEXT, ComDataBits TEXT, ComStopBit TEXT, BackgroundPathName TEXT
);

CREATE TABLE tb_equipConfig (
  ID INTEGER PRIMARY KEY, EquipConfigName TEXT, EquipConfigValue TEXT
);

CREATE TABLE tb_ModelType (
  ModelTypeID NUMBER NOT NULL PRIMARY KEY, ModelTypeName TEXT, ModelTypeRemark TEXT
);

CREATE TABLE tb_ModelTypeE (
  modelID TEXT, equipID NUMBER,
  equipName TEXT, equipGroup TEXT, equipTempCurrent TEXT, equipPercent TEXT, equipElec TEXT,
  equipTempSet TEXT, equipMode TEXT, equipValve TEXT, equipState TEXT, equipTrouble TEXT,
  equipNote TEXT, equipElecUnit TEXT, equipValveUnit TEXT, equipTempUnit TEXT, EquipErrorCode TEXT,
  equipSoftStartTime TEXT, equipTempLineType TEXT, equipAlarmTempHigh TEXT, equipAlarmTempLow TEXT,
  equpPIDF TEXT, equipWaitTime TEXT, equipWaitPercent TEXT, equipSensorLocation TEXT,
  equipStateOnOFF TEXT, equipPercentRemind TEXT, equipModeRemind TEXT
);

CREATE TABLE tb_ModelTypeSequenceTemp (
  modelID TEXT, equipID NUMBER, equipName TEXT, equipTimeModel TEXT, equipTempSet TEXT,
  equipTimeS1 TEXT, equipTimeS2 TEXT, equipTimeS3 TEXT, equipTimeS4 TEXT,
  equipTimeS1Set TEXT, equipTimeS2Set TEXT, equipTimeS3Set TEXT, equipTimeS4Set TEXT,
  equipShield TEXT, equipOnOFF TEXT, equipSegment TEXT, equipAutoManual TEXT, equipValveMold TEXT
);

CREATE TABLE tb_equipParamSet (
  ID INTEGER PRIMARY KEY, fequipid TEXT, isEnable TEXT DEFAULT '1',
  falarmhightemp TEXT, falarmlowtemp TEXT, fpidf TEXT
);

CREATE TABLE tb_trouble_log (
  ID INTEGER PRIMARY KEY, EquipID TEXT, TroubleKind TEXT, TroubleContent TEXT, TroubleTime TEXT
);
CREATE TABLE tb_Temp_log (
  ID INTEGER PRIMARY KEY, EquipID INTEGER, EquipTempCurrent DECIMAL, EquipTempSet DECIMAL,
  EquipV DECIMAL, EquipA DECIMAL, EquipTroubleType TEXT, RecordTime DATETIME
);
CREATE TABLE tb_operator (id INTEGER PRIMARY KEY, username TEXT, pwd TEXT);

-- the settings row (ID=1)
INSERT INTO tb_equipSet (ID, SetSensorType, SetTempUnit, SetSensorEnable, SetEquipEnable,
  SetTimeSequence, SetWaitTime, SetStandbyPercent, SetSoftStartTime, SetEquipEnableTime,
  SetTempPoint, SetTempPatch, SetGlueDetectAlarmData, SetWaitTime01, SetStandbyPercent01,
  SetStandbyPercent02)
VALUES (1, 'J', 'C', 'ON', 'OFF', 'OFF', '10', '30', '3', '0', 'OFF', '0', '0', '10', '30', '30');

-- exactly one port row
INSERT INTO tb_comSet (ID, ComPortName, ComBaudRate, ComDataBits, ComStopBit, BackgroundPathName)
VALUES (1, 'COM1', '115200', '8', '1', '');

-- 144 zones, IDs 1..144; the first 36 enabled
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i+1 FROM n WHERE i < 144)
INSERT INTO tb_equip (equipID, isEnable) SELECT i, CASE WHEN i <= 36 THEN '1' ELSE '0' END FROM n;

-- 72 mould slots (2 pages of 36)
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i+1 FROM n WHERE i < 72)
INSERT INTO tb_ModelType (ModelTypeID, ModelTypeName, ModelTypeRemark) SELECT i, '', '' FROM n;

INSERT INTO tb_equipConfig (EquipConfigName, EquipConfigValue) VALUES ('GroupNum', '1');

-- alarm and PID rows of the 144 zones, keyed by the hex address the parameter windows update
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i+1 FROM n WHERE i < 144)
INSERT INTO tb_equipParamSet (fequipid) SELECT printf('%02X', i) FROM n;
