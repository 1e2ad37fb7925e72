-- Tables of the daily controls (PostgreSQL). Drops and creates them.
DROP TABLE IF EXISTS Parametros, Empresa, EmpresaParametros, FEFactura, MailMensaje, CAE, Resumen;
CREATE TABLE Parametros (ParametroCode varchar(60) PRIMARY KEY, ParametroValor varchar(256) NOT NULL);
CREATE TABLE Empresa (EmpresaId bigint PRIMARY KEY, EmpresaRUC bigint, EmpresaRazonSocial varchar(100),
  EmpresaCorreo varchar(100), EmpresaCertificadoThumbPrint varchar(64) NULL);
CREATE TABLE EmpresaParametros (EmpresaId bigint, ParametroCode varchar(60), EmpresaParametroValor varchar(256),
  PRIMARY KEY (EmpresaId, ParametroCode));
CREATE TABLE FEFactura (EmpresaId bigint, FEFechaAlta date, FECabId bigint, FECabEstadoFactura char(2) NULL,
  FECabTmstFirma timestamp NULL, FEFacturaEsExterna smallint NULL, FEFacturaSincronizada smallint NULL,
  FEFinInterfase char(1) NULL, PRIMARY KEY (EmpresaId, FEFechaAlta, FECabId));
CREATE TABLE MailMensaje (EmpresaId bigint, MailMensajeId bigint, MailMensajeFrom varchar(100), MailMensajeTo varchar(256),
  MailMensajeSubject varchar(256), MailMensajeBodyHtml text, MailMensajeFechaHoraEnvio timestamp NULL,
  MailMensajeFechaHoraRecepcion timestamp NULL, MailMensajeEntradaSalida char(1), MailMensajeProcesado smallint,
  MailMensajeUniqueId varchar(256), MailMensajeError varchar(256), MailMensajeErrorBool smallint NOT NULL DEFAULT 0,
  PRIMARY KEY (EmpresaId, MailMensajeId));
CREATE TABLE CAE (EmpresaId bigint, CAETipoCFE smallint, CAENroDesde bigint, CAENroHasta bigint, CAEUltimoNro bigint,
  CAEFechaVencimiento date, PRIMARY KEY (EmpresaId, CAETipoCFE, CAENroDesde));
CREATE TABLE Resumen (EmpresaId bigint, ResumenFecha date, ResumenSecuencia smallint, ResumenEstado char(2),
  PRIMARY KEY (EmpresaId, ResumenFecha, ResumenSecuencia));
