/*
 * Drives the four settings dialogs by filling their text and combo boxes and pressing OK in code.
 * Each dialog is shown first so its controls exist and respond to clicks. The tests rely on
 * DialogResult staying None when validation refuses the input. They also rely on the dialog's
 * properties, or the chart's axes, taking the new values only after an accepted OK.
 */
using System.Windows.Forms;
using SimpleCharting;
using SolutionTrackingPresent;
using Xunit;

namespace SolutionTrackingTests
{
	/// <summary>
	/// Each dialog is shown modelessly and driven through its named controls: a wrong value must
	/// keep it open with no result, and good values must come back after OK.
	/// </summary>
	public class DialogTests
	{
		private static T Find<T>(Form form, string name) where T : Control
		{
			// Searches nested containers too, so a misnamed control throws here instead of failing
			// an assertion later.
			return (T)form.Controls.Find(name, true)[0];
		}

		internal static void SetText(Form form, string name, string text)
		{
			Find<TextBox>(form, name).Text = text;
		}

		private static void ClickOK(Form form)
		{
			// PerformClick does nothing unless the button can be selected, which is why each form
			// is shown before it is clicked.
			Find<Button>(form, "btnOK").PerformClick();
		}

		[Fact]
		public void FromToRefusesLastRankAboveCountThenReturnsRange()
		{
			// The last rank may not exceed this count of 10.
			using(FrmFromTo form = new FrmFromTo(10))
			{
				form.Show();
				SetText(form, "txtFrom", "3");
				SetText(form, "txtTo", "11");
				ClickOK(form);
				// A To value of 11 exceeds the count of 10, so the form stays open.
				Assert.Equal(DialogResult.None, form.DialogResult);

				SetText(form, "txtTo", "7");
				ClickOK(form);
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.Equal(3, form.FromValue);
				Assert.Equal(7, form.ToValue);
			}
		}

		[Fact]
		public void MaxQTEntriesRefusesZeroThenReturnsNumber()
		{
			using(FrmMaxQTEntries form = new FrmMaxQTEntries(15))
			{
				form.Show();
				SetText(form, "txtMaxEntries", "0");
				ClickOK(form);
				Assert.Equal(DialogResult.None, form.DialogResult);
				// A refused entry leaves the value that was passed to the constructor.
				Assert.Equal(15, form.MaximumQTEntries);

				SetText(form, "txtMaxEntries", "20");
				ClickOK(form);
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.Equal(20, form.MaximumQTEntries);
			}
		}

		[Fact]
		public void LegendOptionReturnsChoicesAfterOK()
		{
			using(FrmLegendOption form = new FrmLegendOption(LegendOptionType.VerticalRightTop, LegendOptionType.EmbedBottomRightCorner))
			{
				form.Show();
				Find<ComboBox>(form, "cmbLegendOption").SelectedItem = LegendOptionType.BottomInLastSubPlot;
				Find<ComboBox>(form, "cmbPrinterLegendOption").SelectedItem = LegendOptionType.VerticalRightTop;
				// Before OK, the property still reports the first constructor argument, not the
				// combo's new choice.
				Assert.Equal(LegendOptionType.VerticalRightTop, form.LegendOption);

				ClickOK(form);
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.Equal(LegendOptionType.BottomInLastSubPlot, form.LegendOption);
				Assert.Equal(LegendOptionType.VerticalRightTop, form.PrinterLegendOption);
			}
		}

		[Fact]
		public void ChangeScaleRefusesEndBelowStartThenWritesAxes()
		{
			using(SChart chart = new SChart())
			{
				chart.CreateCoordinateSystem(CoordinateSystemType.Cartesian, 2);
				// The secondary axis is added at index 1 and is read back below through GetAxis(1,
				// true).
				chart.CreateSecondaryAxis(1);
				using(FrmChangeScale form = new FrmChangeScale(chart, false))
				{
					form.Show();
					SetText(form, "txtYStart", "50");
					SetText(form, "txtYEnd", "40");
					ClickOK(form);
					Assert.Equal(DialogResult.None, form.DialogResult);
					// The refused OK leaves the chart's Y axis untouched.
					Assert.NotEqual(50.0, chart.GetAxis(1, false).StartValue);

					// ToString uses the current culture, so the text carries that culture's
					// decimal separator.
					SetText(form, "txtYEnd", (60.5).ToString());
					SetText(form, "txtXMarks", "4");
					SetText(form, "txtY2Start", "-1");
					SetText(form, "txtY2End", "1");
					SetText(form, "txtY2Labels", "3");
					ClickOK(form);
					Assert.Equal(DialogResult.OK, form.DialogResult);
					// Axis 0 takes the X fields and axis 1 the Y fields, and the true flag selects
					// the secondary Y axis.
					Assert.Equal(4, chart.GetAxis(0, false).MarkNumber);
					Assert.Equal(50.0, chart.GetAxis(1, false).StartValue);
					Assert.Equal(60.5, chart.GetAxis(1, false).EndValue);
					Assert.Equal(-1.0, chart.GetAxis(1, true).StartValue);
					Assert.Equal(1.0, chart.GetAxis(1, true).EndValue);
					Assert.Equal(3, chart.GetAxis(1, true).LabelNumber);
				}
			}
		}
	}
}
