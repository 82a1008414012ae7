CREATE TABLE Empresa (
	EmpresaId INTEGER PRIMARY KEY,
	EmpresaComienzoFacturacion TEXT
);
CREATE TABLE ResumenPendienteHistorico (
	EmpresaId INTEGER NOT NULL,
	ResumenPendienteFecha TEXT NOT NULL,
	ResumenHisoricoSecuencia INTEGER NOT NULL,
	ResumenHistoricoEstado CHAR(2),
	PRIMARY KEY (EmpresaId, ResumenPendienteFecha, ResumenHisoricoSecuencia)
);
CREATE TABLE Parametro (
	ParametroId VARCHAR(40) PRIMARY KEY,
	ParametroValor VARCHAR(256) NOT NULL
);
