-- Results database of the solution tracking viewer. Make one with: sqlite3 results.db < Schema.sql
-- MipState: 0 no integer solve, 1 before it, 2 after it. Where a model or period does not
-- apply, the text is ''. Values are DOUBLE: Mono.Data.Sqlite reads REAL columns in single
-- precision.

-- Run data: one row per case, recursion pass and state.
CREATE TABLE CaseResults (
	SolutionID INTEGER NOT NULL,
	CaseID INTEGER NOT NULL,
	RecursionPass INTEGER NOT NULL,
	MipState INTEGER NOT NULL DEFAULT 0,
	LPIterations INTEGER NOT NULL DEFAULT 0,
	PropOutofTolerance INTEGER NOT NULL DEFAULT 0,
	DistrOutofTolerance INTEGER NOT NULL DEFAULT 0,
	ObjectiveFunction DOUBLE NOT NULL DEFAULT 0,
	Status INTEGER NOT NULL DEFAULT 0
);

-- One pool quality of one model and period at one pass.
CREATE TABLE QualityResults (
	SolutionID INTEGER NOT NULL,
	CaseID INTEGER NOT NULL,
	RecursionPass INTEGER NOT NULL,
	MipState INTEGER NOT NULL DEFAULT 0,
	Model TEXT NOT NULL DEFAULT '',
	Period TEXT NOT NULL DEFAULT '',
	RecursedPool TEXT NOT NULL,
	RecursedQuality TEXT NOT NULL,
	RecursedValue DOUBLE NOT NULL DEFAULT 0,
	PreRecursedValue DOUBLE NOT NULL DEFAULT 0
);

-- The coefficient from a pool of a source model to a destination of a destination model.
CREATE TABLE DistributionResults (
	SolutionID INTEGER NOT NULL,
	CaseID INTEGER NOT NULL,
	RecursionPass INTEGER NOT NULL,
	MipState INTEGER NOT NULL DEFAULT 0,
	Period TEXT NOT NULL DEFAULT '',
	SourceModel TEXT NOT NULL DEFAULT '',
	RecursedPool TEXT NOT NULL,
	DestModel TEXT NOT NULL DEFAULT '',
	DistDest TEXT NOT NULL,
	DistValue DOUBLE NOT NULL DEFAULT 0
);

-- Tag and description of the models, periods, quality pools, qualities, distribution source
-- pools and destinations; Kind is the name of a DescriptionOptionType value (Model, Period,
-- QualityStream, Quality, DistributionStream, DistributionDest).
CREATE TABLE Descriptions (
	Kind TEXT NOT NULL,
	Tag TEXT NOT NULL,
	Description TEXT NOT NULL DEFAULT '',
	PRIMARY KEY (Kind, Tag)
);
