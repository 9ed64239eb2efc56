-- The application's schema, in PostgreSQL's dialect: the SQL Server stand-in in stubs/ runs
-- statements here and calls a procedure as the function of the same name, whose result columns
-- are the procedure's output parameters.

CREATE TABLE HCIS01RESOURCE (
    ADTRL_WKS text, ADTRL_IP text, ADTRL_USR text, ADTRL_PRG text, ADTRL_DT timestamp,
    RSEQNO integer, RUID text PRIMARY KEY, DTA_STS text, ACT_TYPE text, IMG_SRC text,
    RES_TYPE text, RES_SUBTYPE text, RES_ID text, RES_NM text, RES_NMX1 text, RES_NMX2 text,
    RES_NMX3 text, PHN1 text, PHN2 text, PHN3 text, FAX text, MAIL text, WEBSITE text,
    CNTRY_RUID text, CNTRY_NM text, CITY_RUID text, CITY_NM text, ZIP text, ADDR1 text, ADDR2 text,
    ADDR3 text, ADDR4 text, ADDR5 text, CP1_NM text, CP1_PHN1 text, CP1_PHN2 text, CP1_MAIL text,
    CP1_WEBSITE text, CP2_NM text, CP2_PHN1 text, CP2_PHN2 text, CP2_MAIL text, CP2_WEBSITE text,
    NOTES text
);

-- SEARCHKEYWORD holds the contact's ID and name, so that a keyword finds either.
CREATE VIEW VWHCIS01RESOURCE_INFO AS
    SELECT HCIS01RESOURCE.*, COALESCE(RES_ID, '') || ' ' || COALESCE(RES_NM, '') AS SEARCHKEYWORD
    FROM HCIS01RESOURCE;

CREATE VIEW DUAL AS SELECT 'X'::text AS DUMMY;

CREATE SEQUENCE SQNC_HCIS01RESOURCE;

CREATE FUNCTION SQNC_HCIS01RESOURCE_NEXTVAL(OUT pnRSEQNO integer) AS $$
    SELECT nextval('SQNC_HCIS01RESOURCE')::integer
$$ LANGUAGE sql;

CREATE FUNCTION PKG01_HCIS01RESOURCE_P_NEW(
    PS_ADTRL_WKS text, PS_ADTRL_IP text, PS_ADTRL_USR text, PS_ADTRL_PRG text,
    PD_ADTRL_DT timestamp, PN_RSEQNO integer, PS_RUID text, PS_DTA_STS text, PS_ACT_TYPE text,
    PS_IMG_SRC text, PS_RES_TYPE text, PS_RES_SUBTYPE text, PS_RES_ID text, PS_RES_NM text,
    PS_RES_NMX1 text, PS_RES_NMX2 text, PS_RES_NMX3 text, PS_PHN1 text, PS_PHN2 text, PS_PHN3 text,
    PS_FAX text, PS_MAIL text, PS_WEBSITE text, PS_CNTRY_RUID text, PS_CNTRY_NM text,
    PS_CITY_RUID text, PS_CITY_NM text, PS_ZIP text, PS_ADDR1 text, PS_ADDR2 text, PS_ADDR3 text,
    PS_ADDR4 text, PS_ADDR5 text, PS_CP1_NM text, PS_CP1_PHN1 text, PS_CP1_PHN2 text,
    PS_CP1_MAIL text, PS_CP1_WEBSITE text, PS_CP2_NM text, PS_CP2_PHN1 text, PS_CP2_PHN2 text,
    PS_CP2_MAIL text, PS_CP2_WEBSITE text, PS_NOTES text, OUT psIS_SUCCESS text,
    OUT psRESULT_ID text, OUT psRESULT_MSG text
) AS $$
BEGIN
    INSERT INTO HCIS01RESOURCE VALUES (
        PS_ADTRL_WKS, PS_ADTRL_IP, PS_ADTRL_USR, PS_ADTRL_PRG, PD_ADTRL_DT, PN_RSEQNO, PS_RUID,
        PS_DTA_STS, PS_ACT_TYPE, PS_IMG_SRC, PS_RES_TYPE, PS_RES_SUBTYPE, PS_RES_ID, PS_RES_NM,
        PS_RES_NMX1, PS_RES_NMX2, PS_RES_NMX3, PS_PHN1, PS_PHN2, PS_PHN3, PS_FAX, PS_MAIL,
        PS_WEBSITE, PS_CNTRY_RUID, PS_CNTRY_NM, PS_CITY_RUID, PS_CITY_NM, PS_ZIP, PS_ADDR1,
        PS_ADDR2, PS_ADDR3, PS_ADDR4, PS_ADDR5, PS_CP1_NM, PS_CP1_PHN1, PS_CP1_PHN2, PS_CP1_MAIL,
        PS_CP1_WEBSITE, PS_CP2_NM, PS_CP2_PHN1, PS_CP2_PHN2, PS_CP2_MAIL, PS_CP2_WEBSITE, PS_NOTES
    ) ON CONFLICT (RUID) DO NOTHING;
    psIS_SUCCESS := CASE WHEN FOUND THEN 'Y' ELSE 'N' END;
    IF NOT FOUND THEN
        psRESULT_ID := '4001';
        psRESULT_MSG := 'A resource with RUID ' || PS_RUID || ' already exists.';
    END IF;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION PKG01_HCIS01RESOURCE_P_UPD(
    PS_ADTRL_WKS text, PS_ADTRL_IP text, PS_ADTRL_USR text, PS_ADTRL_PRG text,
    PD_ADTRL_DT timestamp, PN_RSEQNO integer, PS_RUID text, PS_DTA_STS text, PS_ACT_TYPE text,
    PS_IMG_SRC text, PS_RES_TYPE text, PS_RES_SUBTYPE text, PS_RES_ID text, PS_RES_NM text,
    PS_RES_NMX1 text, PS_RES_NMX2 text, PS_RES_NMX3 text, PS_PHN1 text, PS_PHN2 text, PS_PHN3 text,
    PS_FAX text, PS_MAIL text, PS_WEBSITE text, PS_CNTRY_RUID text, PS_CNTRY_NM text,
    PS_CITY_RUID text, PS_CITY_NM text, PS_ZIP text, PS_ADDR1 text, PS_ADDR2 text, PS_ADDR3 text,
    PS_ADDR4 text, PS_ADDR5 text, PS_CP1_NM text, PS_CP1_PHN1 text, PS_CP1_PHN2 text,
    PS_CP1_MAIL text, PS_CP1_WEBSITE text, PS_CP2_NM text, PS_CP2_PHN1 text, PS_CP2_PHN2 text,
    PS_CP2_MAIL text, PS_CP2_WEBSITE text, PS_NOTES text, OUT psIS_SUCCESS text,
    OUT psRESULT_ID text, OUT psRESULT_MSG text
) AS $$
BEGIN
    UPDATE HCIS01RESOURCE SET
        ADTRL_WKS = PS_ADTRL_WKS, ADTRL_IP = PS_ADTRL_IP, ADTRL_USR = PS_ADTRL_USR,
        ADTRL_PRG = PS_ADTRL_PRG, ADTRL_DT = PD_ADTRL_DT, RSEQNO = PN_RSEQNO, DTA_STS = PS_DTA_STS,
        ACT_TYPE = PS_ACT_TYPE, IMG_SRC = PS_IMG_SRC, RES_TYPE = PS_RES_TYPE,
        RES_SUBTYPE = PS_RES_SUBTYPE, RES_ID = PS_RES_ID, RES_NM = PS_RES_NM,
        RES_NMX1 = PS_RES_NMX1, RES_NMX2 = PS_RES_NMX2, RES_NMX3 = PS_RES_NMX3, PHN1 = PS_PHN1,
        PHN2 = PS_PHN2, PHN3 = PS_PHN3, FAX = PS_FAX, MAIL = PS_MAIL, WEBSITE = PS_WEBSITE,
        CNTRY_RUID = PS_CNTRY_RUID, CNTRY_NM = PS_CNTRY_NM, CITY_RUID = PS_CITY_RUID,
        CITY_NM = PS_CITY_NM, ZIP = PS_ZIP, ADDR1 = PS_ADDR1, ADDR2 = PS_ADDR2, ADDR3 = PS_ADDR3,
        ADDR4 = PS_ADDR4, ADDR5 = PS_ADDR5, CP1_NM = PS_CP1_NM, CP1_PHN1 = PS_CP1_PHN1,
        CP1_PHN2 = PS_CP1_PHN2, CP1_MAIL = PS_CP1_MAIL, CP1_WEBSITE = PS_CP1_WEBSITE,
        CP2_NM = PS_CP2_NM, CP2_PHN1 = PS_CP2_PHN1, CP2_PHN2 = PS_CP2_PHN2, CP2_MAIL = PS_CP2_MAIL,
        CP2_WEBSITE = PS_CP2_WEBSITE, NOTES = PS_NOTES
    WHERE RUID = PS_RUID;
    psIS_SUCCESS := CASE WHEN FOUND THEN 'Y' ELSE 'N' END;
    IF NOT FOUND THEN
        psRESULT_ID := '4002';
        psRESULT_MSG := 'No resource has RUID ' || PS_RUID || '.';
    END IF;
END $$ LANGUAGE plpgsql;

CREATE FUNCTION PKG01_HCIS01RESOURCE_P_DEL(
    PS_ADTRL_WKS text, PS_ADTRL_IP text, PS_ADTRL_USR text, PS_ADTRL_PRG text,
    PD_ADTRL_DT timestamp, PN_RSEQNO integer, PS_RUID text, PS_DTA_STS text, PS_ACT_TYPE text,
    PS_IMG_SRC text, PS_RES_TYPE text, PS_RES_SUBTYPE text, PS_RES_ID text, PS_RES_NM text,
    PS_RES_NMX1 text, PS_RES_NMX2 text, PS_RES_NMX3 text, PS_PHN1 text, PS_PHN2 text, PS_PHN3 text,
    PS_FAX text, PS_MAIL text, PS_WEBSITE text, PS_CNTRY_RUID text, PS_CNTRY_NM text,
    PS_CITY_RUID text, PS_CITY_NM text, PS_ZIP text, PS_ADDR1 text, PS_ADDR2 text, PS_ADDR3 text,
    PS_ADDR4 text, PS_ADDR5 text, PS_CP1_NM text, PS_CP1_PHN1 text, PS_CP1_PHN2 text,
    PS_CP1_MAIL text, PS_CP1_WEBSITE text, PS_CP2_NM text, PS_CP2_PHN1 text, PS_CP2_PHN2 text,
    PS_CP2_MAIL text, PS_CP2_WEBSITE text, PS_NOTES text, OUT psIS_SUCCESS text,
    OUT psRESULT_ID text, OUT psRESULT_MSG text
) AS $$
BEGIN
    DELETE FROM HCIS01RESOURCE WHERE RUID = PS_RUID;
    psIS_SUCCESS := CASE WHEN FOUND THEN 'Y' ELSE 'N' END;
    IF NOT FOUND THEN
        psRESULT_ID := '4002';
        psRESULT_MSG := 'No resource has RUID ' || PS_RUID || '.';
    END IF;
END $$ LANGUAGE plpgsql;

CREATE TABLE AC01USR (
    ADTRL_WKS text, ADTRL_IP text, ADTRL_USR text, ADTRL_PRG text, ADTRL_DT timestamp,
    RSEQNO integer, RUID text PRIMARY KEY, DTA_STS text, BP_STS text, USR_ID text, USR_PSWD text,
    USR_NM1 text, USR_NM2 text, USR_NM3 text, USR_NM4 text, USR_NM5 text, RES_RUID text
);

CREATE FUNCTION PKG01_AC01USR_P_UPD(
    PS_ADTRL_WKS text, PS_ADTRL_IP text, PS_ADTRL_USR text, PS_ADTRL_PRG text,
    PD_ADTRL_DT timestamp, PN_RSEQNO integer, PS_RUID text, PS_DTA_STS text, PS_BP_STS text,
    PS_USR_ID text, PS_USR_PSWD text, PS_USR_NM1 text, PS_USR_NM2 text, PS_USR_NM3 text,
    PS_USR_NM4 text, PS_USR_NM5 text, PS_RES_RUID text, OUT psIS_SUCCESS text,
    OUT psRESULT_ID text, OUT psRESULT_MSG text
) AS $$
BEGIN
    UPDATE AC01USR SET
        ADTRL_WKS = PS_ADTRL_WKS, ADTRL_IP = PS_ADTRL_IP, ADTRL_USR = PS_ADTRL_USR,
        ADTRL_PRG = PS_ADTRL_PRG, ADTRL_DT = PD_ADTRL_DT, RSEQNO = PN_RSEQNO, DTA_STS = PS_DTA_STS,
        BP_STS = PS_BP_STS, USR_ID = PS_USR_ID, USR_PSWD = PS_USR_PSWD, USR_NM1 = PS_USR_NM1,
        USR_NM2 = PS_USR_NM2, USR_NM3 = PS_USR_NM3, USR_NM4 = PS_USR_NM4, USR_NM5 = PS_USR_NM5,
        RES_RUID = PS_RES_RUID
    WHERE RUID = PS_RUID;
    psIS_SUCCESS := CASE WHEN FOUND THEN 'Y' ELSE 'N' END;
    IF NOT FOUND THEN
        psRESULT_ID := '4002';
        psRESULT_MSG := 'No user has RUID ' || PS_RUID || '.';
    END IF;
END $$ LANGUAGE plpgsql;

-- The first user, so that a first login is possible: id admin, password admin123, stored encoded
-- by clsObf.randomEncrypt as the application stores every password.
INSERT INTO AC01USR (ADTRL_USR, ADTRL_PRG, ADTRL_DT, RSEQNO, RUID, DTA_STS, BP_STS, USR_ID, USR_PSWD, USR_NM1)
VALUES ('SETUP', 'db/schema.sql', now(), 1, 'RUID-00000000-0000-0000-0000-000000000001', 'NEW', 'Y', 'admin',
    '7jOEf/3PHKC0lRY4t/JMEd+UJN2+Qari5ds2nhtW6qA=', 'Administrator');
