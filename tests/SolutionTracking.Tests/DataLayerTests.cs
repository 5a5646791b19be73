/*
 * Exercises the data sources against a fresh SQLite file built from the shipped schema plus the
 * TestDatabase.Sample rows, reached through OLE DB. Each test connects one or more sources through
 * TestDatabase.Connect, sets a SQL filter where needed, and checks what Read, ReadDescriptions,
 * IsMIPModel, ReadMaxRecursionPass and the two Clone methods give back. Failures are checked
 * through return values: a bad filter, a fill that stops early and a path with no file each give
 * false instead of throwing.
 */
using System;
using System.Collections;
using System.Data.OleDb;
using PimsSolutionTracking;
using Xunit;

namespace SolutionTrackingTests
{
	public class DataLayerTests
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so every test gets its own database file and
		/// sees no other test's rows.
		/// </summary>
		private readonly string path = TestDatabase.Create(TestDatabase.Sample);

		[Fact]
		public void EachDataSourceReadsItsRowsUnderAFilter()
		{
			// Read takes the table by ref and fills it, so the same variable is reused across the
			// three sources below.
			Hashtable rows = null;
			CaseInfoDataSrc cases = TestDatabase.Connect(new CaseInfoDataSrc(), path);
			cases.FilterString = "CaseID = 2 AND MipState = 2";
			Assert.True(cases.Read(ref rows));
			// Only case 2's two passes after integer solve match, with 14 and 15 iterations.
			Assert.Equal(new[] { 14, 15 }, Values(rows, r => ((CaseInfo)r).LPIterations));

			QualityInfoDataSrc qualities = TestDatabase.Connect(new QualityInfoDataSrc(), path);
			qualities.FilterString = "CaseID=1 And RecursedPool='POOL1' And RecursedQuality='SUL'";
			Assert.True(qualities.Read(ref rows));
			// SUL of POOL1 is stored at passes 1 and 3 only, so exactly two values come back.
			Assert.Equal(new[] { 1.0, 2.0 }, Values(rows, r => ((QualityInfo)r).RecursedValue));
			// The sample inserts no model column, so each row's Model is expected to be the empty
			// string.
			foreach (QualityInfo row in rows.Values)
				Assert.Equal("", row.Model);

			DistributionInfoDataSrc coefficients = TestDatabase.Connect(new DistributionInfoDataSrc(), path);
			coefficients.FilterString = "CaseID = 1 And DistDest = 'DEST2'";
			Assert.True(coefficients.Read(ref rows));
			// Of the five coefficient rows, only the pass-4 row to DEST2 matches.
			Assert.Equal(new[] { 0.25 }, Values(rows, r => ((DistributionInfo)r).DistValue));
		}

		[Fact]
		public void AFilterThatSqlRejectsOrAFillThatStopsMakesReadReturnFalse()
		{
			Hashtable rows = null;
			QualityInfoDataSrc qualities = TestDatabase.Connect(new QualityInfoDataSrc(), path);
			// The doubled equals sign is rejected by the SQL engine, and Read must report that as
			// false, not throw.
			qualities.FilterString = "CaseID = = 1";
			Assert.False(qualities.Read(ref rows));
			// Here the query is valid but the override ends the fill at once.
			Assert.False(TestDatabase.Connect(new StoppingCaseInfoDataSrc(), path).Read(ref rows));
		}

		/// <summary>
		/// Asks the read to stop at the first row.
		/// </summary>
		private class StoppingCaseInfoDataSrc : CaseInfoDataSrc
		{
			public override bool FillHashtable(OleDbDataReader reader, ref Hashtable solutionInfos)
			{
				// Returning false from the fill is how a subclass tells Read to stop.
				return false;
			}
		}

		[Fact]
		public void RowsThatSolutionInfoCountsEqualCollapseToOneEntry()
		{
			// Case 7 gets three rows: solution 1 at passes 1 and 2, and solution 2 at pass 1. A
			// count of two shows that two of them land on one key.
			string twoSolutions = TestDatabase.Create(
				"INSERT INTO CaseResults (SolutionID, CaseID, RecursionPass, MipState, LPIterations) VALUES " +
				"(1, 7, 1, 0, 10), (2, 7, 1, 0, 99), (1, 7, 2, 0, 20);");
			Hashtable rows = null;
			Assert.True(TestDatabase.Connect(new CaseInfoDataSrc(), twoSolutions).Read(ref rows));
			Assert.Equal(2, rows.Count);
		}

		[Fact]
		public void AMissingDatabaseFileMakesConnectAndReadReturnFalse()
		{
			// Connect only stores the connection, so nothing is opened until Connect or Read is
			// called on the source.
			CaseInfoDataSrc cases = TestDatabase.Connect(new CaseInfoDataSrc(), path + ".missing");
			Hashtable rows = null;
			Assert.False(cases.Connect());
			Assert.False(cases.Read(ref rows));
			// A failed open must not leave a new file behind at that path.
			Assert.False(System.IO.File.Exists(path + ".missing"));
		}

		[Fact]
		public void DescriptionsAreReadByKindAndEmptyBeforehand()
		{
			GeneralInfoDataSrc general = TestDatabase.Connect(new GeneralInfoDataSrc(), path);
			// The description table stays empty until ReadDescriptions is called for its kind.
			Assert.Empty(general.QualityDescriptions);
			Assert.True(general.ReadDescriptions(DescriptionOptionType.Quality));
			Assert.Equal("Sulphur", general.QualityDescriptions["SUL"]);
			// Only SUL and API have kind Quality; the stream and destination descriptions do not
			// appear here.
			Assert.Equal(2, general.QualityDescriptions.Count);
			Assert.True(general.ReadDescriptions(DescriptionOptionType.Model));
			// The sample has no Model descriptions, so the read succeeds and leaves the table
			// empty.
			Assert.Empty(general.ModelDescriptions);
			Assert.False(TestDatabase.Connect(new GeneralInfoDataSrc(), path + ".missing").ReadDescriptions(DescriptionOptionType.Quality));
		}

		[Fact]
		public void IntegerSolvePassesAndTheLastPassOfAState()
		{
			GeneralInfoDataSrc general = TestDatabase.Connect(new GeneralInfoDataSrc(), path);
			// Only case 2 has rows with a nonzero MipState.
			Assert.False(general.IsMIPModel(1));
			Assert.True(general.IsMIPModel(2));
			// Case 1 stores passes 1 to 4 in state 0, so it gives 4. Case 2 gives 2 after integer
			// solve and 3 before it. Case 1 has no state-2 rows and gives 0.
			Assert.Equal(4, general.ReadMaxRecursionPass(1, 0));
			Assert.Equal(2, general.ReadMaxRecursionPass(2, 2));
			Assert.Equal(3, general.ReadMaxRecursionPass(2, 1));
			Assert.Equal(0, general.ReadMaxRecursionPass(1, 2));
		}

		[Fact]
		public void CloningFillsThePassesBetweenAndAfterStoredRows()
		{
			GeneralInfoDataSrc general = TestDatabase.Connect(new GeneralInfoDataSrc(), path);
			QualityInfoDataSrc qualities = TestDatabase.Connect(new QualityInfoDataSrc(), path);
			qualities.FilterString = "CaseID = 1 And RecursedPool='POOL1' And RecursedQuality='SUL'";
			Array rows = null;
			// The true flag makes Read fill an Array instead of a Hashtable, which is the form the
			// clone methods take.
			Assert.True(qualities.Read(ref rows, true));

			Array filled = general.CloneCaseQualityData(1, 0, rows);
			Assert.IsType<QualityInfo[]>(filled);
			// Stored passes 1 and 3 become passes 1 to 4. Pass 2 copies pass 1's value of 1.0, and
			// pass 4 copies pass 3's value of 2.0, up to the last pass of state 0.
			Assert.Equal(new[] { 1, 2, 3, 4 }, Values(filled, r => ((QualityInfo)r).RecursionPass));
			Assert.Equal(new[] { 1.0, 1.0, 2.0, 2.0 }, Values(filled, r => ((QualityInfo)r).RecursedValue));

			// A row stored only at the last pass gives that pass alone.
			qualities.FilterString = "CaseID = 1 And RecursedQuality='API'";
			Assert.True(qualities.Read(ref rows, true));
			// API is stored only at pass 4, the last pass, so nothing follows it to fill.
			Assert.Single(general.CloneCaseQualityData(1, 0, rows));

			DistributionInfo late = new DistributionInfo(1, 1, 2, "", "", "POOL1", "", "DEST3", 0);
			late.DistValue = 0.7;
			Array coefficients = general.CloneCaseDistributionData(1, 0, new DistributionInfo[] { late });
			// Passes before the first stored one are not filled: a coefficient stored at pass 2
			// yields passes 2, 3 and 4, and the copy at pass 4 carries 0.7.
			Assert.Equal(new[] { 2, 3, 4 }, Values(coefficients, r => ((DistributionInfo)r).RecursionPass));
			Assert.Equal(0.7, ((DistributionInfo)coefficients.GetValue(2)).DistValue);
		}

		[Fact]
		public void CloningGivesNullWithoutPassesInTheStateAndEmptyForNoRows()
		{
			GeneralInfoDataSrc general = TestDatabase.Connect(new GeneralInfoDataSrc(), path);
			QualityInfo row = new QualityInfo(1, 1, 1, "", "", "POOL1", "SUL", 2);
			// Case 1 has no passes in state 2, so there is nothing to fill and the result is null.
			Assert.Null(general.CloneCaseQualityData(1, 2, new QualityInfo[] { row }));
			// An empty input gives an empty array, not null.
			Assert.Empty(general.CloneCaseDistributionData(1, 0, new DistributionInfo[0]));
		}

		/// <summary>
		/// The value of each row, in the array's order, or sorted for a table's rows.
		/// </summary>
		private static T[] Values<T>(IEnumerable rows, Func<object, T> value)
		{
			ArrayList values = new ArrayList();
			// A Hashtable is walked by its Values, and any other enumerable by its elements.
			foreach (object row in rows is Hashtable ? ((Hashtable)rows).Values : rows)
				values.Add(value(row));
			T[] result = (T[])values.ToArray(typeof(T));
			// Hashtable enumeration order is unspecified, so its values are sorted before they are
			// compared with a fixed expectation. An array keeps its own order.
			if (rows is Hashtable)
				Array.Sort(result);
			return result;
		}
	}
}
