// Stand-in for the chart control library the viewer was drawn with. That library is not
// available here, and Mono's System.Windows.Forms.DataVisualization is not implemented: this
// plain version keeps what it is given and draws it plainly.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace SimpleCharting
{
	/// <summary>
	/// A 2-D Cartesian chart: an x axis, a y axis and an optional secondary y axis on the right,
	/// line and bar series, a title and a legend. Zoom scales the drawing and the control scrolls
	/// over it; printing draws the same chart into the page margins.
	/// </summary>
	public class SChart : UserControl
	{
		private const float Pad = 8;
		private const float Tick = 4;
		private const float SwatchWidth = 24;

		private readonly ArrayList charts = new ArrayList();
		private readonly PrintDocument printDocument = new PrintDocument();
		private LineAxis[] axes;
		private LineAxis[] secondaryAxes;
		private string title = "";
		private string subTitle = "";
		private Color titleColor = Color.Empty;
		private LegendOptionType legendOption = LegendOptionType.VerticalRightTop;
		private Font legendTextFont;
		private int displayLegendsPerRow = 2;
		private double zoomRate = 1;

		public SChart()
		{
			this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
			this.printDocument.PrintPage += this.printDocument_PrintPage;
		}

		public new BorderStyleType BorderStyle { get; set; }

		public string Title
		{
			get { return this.title; }
			set
			{
				this.title = value;
				this.Invalidate();
			}
		}

		public string SubTitle
		{
			get { return this.subTitle; }
			set
			{
				this.subTitle = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Empty draws the titles in black.
		/// </summary>
		public Color TitleColor
		{
			get { return this.titleColor; }
			set
			{
				this.titleColor = value;
				this.Invalidate();
			}
		}

		public LegendOptionType LegendOption
		{
			get { return this.legendOption; }
			set
			{
				this.legendOption = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Used instead of LegendOption when printing.
		/// </summary>
		public LegendOptionType PrinterLegendOption { get; set; } = LegendOptionType.EmbedBottomRightCorner;

		/// <summary>
		/// Null uses the control's font.
		/// </summary>
		public Font LegendTextFont
		{
			get { return this.legendTextFont; }
			set
			{
				this.legendTextFont = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Legend entries per row for BottomInLastSubPlot.
		/// </summary>
		public int DisplayLegendsPerRow
		{
			get { return this.displayLegendsPerRow; }
			set
			{
				this.displayLegendsPerRow = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Scale of the drawing; above 1 the control scrolls over the enlarged chart.
		/// </summary>
		public double ZoomRate
		{
			get { return this.zoomRate; }
			set
			{
				if(value > 0)
				{
					this.zoomRate = value;
					this.UpdateScrollSize();
					this.Invalidate();
				}
			}
		}

		// Kept only; they play no part in this drawing.
		public bool EnableContextMenu { get; set; }

		public int MinPlotValue { get; set; }

		public bool ShowDataLabel { get; set; }

		public bool YAxisMinFixed { get; set; }

		public double YAxisMinValue { get; set; }

		public double ZoomRateMultiplier { get; set; } = 1;

		/// <summary>
		/// Drops the coordinate system, its axes and all series. The titles stay.
		/// </summary>
		public void Clear()
		{
			this.axes = null;
			this.secondaryAxes = null;
			this.charts.Clear();
			this.Invalidate();
		}

		/// <summary>
		/// Fresh primary axes, 0 = x and 1 = y, and no secondary axis. Only two dimensions are
		/// drawn.
		/// </summary>
		public void CreateCoordinateSystem(CoordinateSystemType type, int dimensions)
		{
			int count = Math.Max(2, dimensions);
			this.axes = new LineAxis[count];
			this.secondaryAxes = new LineAxis[count];
			for(int i = 0; i < count; i++)
			{
				this.axes[i] = new LineAxis();
			}
			this.Invalidate();
		}

		/// <summary>
		/// Null before any coordinate system, and for a secondary axis not yet created.
		/// </summary>
		public Axis GetAxis(int dimension, bool secondary)
		{
			if(this.axes == null)
			{
				return null;
			}
			return secondary ? this.secondaryAxes[dimension] : this.axes[dimension];
		}

		/// <summary>
		/// A fresh secondary axis for the dimension; only the secondary y axis (1) is drawn.
		/// </summary>
		public Axis CreateSecondaryAxis(int dimension)
		{
			this.secondaryAxes[dimension] = new LineAxis();
			this.Invalidate();
			return this.secondaryAxes[dimension];
		}

		public Chart CreateChart(ChartType type, int points)
		{
			Chart chart;
			if(type == ChartType.BarChart)
			{
				chart = new BlockChart(this, points);
			}
			else
			{
				chart = new LineChart(this, points);
			}
			this.charts.Add(chart);
			return chart;
		}

		public ICollection GetCharts()
		{
			return ArrayList.ReadOnly(this.charts);
		}

		/// <summary>
		/// Fits each value axis (primary and secondary y) exactly to the y data of the series
		/// drawn on it, ready or not. An axis without series and the x axis are left alone.
		/// </summary>
		public void AutoSetup()
		{
			if(this.axes == null)
			{
				return;
			}
			this.FitToData(this.axes[1]);
			if(this.secondaryAxes[1] != null)
			{
				this.FitToData(this.secondaryAxes[1]);
			}
			this.Invalidate();
		}

		public void Repaint()
		{
			this.Invalidate();
		}

		public void Print()
		{
			using(PrintDialog dialog = new PrintDialog())
			{
				dialog.Document = this.printDocument;
				if(dialog.ShowDialog() == DialogResult.OK)
				{
					this.printDocument.PrintController = new StandardPrintController();
					this.printDocument.Print();
				}
			}
		}

		public void PrintPreview()
		{
			using(PrintPreviewDialog dialog = new PrintPreviewDialog())
			{
				this.printDocument.PrintController = new StandardPrintController();
				dialog.Document = this.printDocument;
				dialog.ShowDialog();
			}
		}

		public void PrintPageSetup()
		{
			using(PageSetupDialog dialog = new PageSetupDialog())
			{
				dialog.Document = this.printDocument;
				dialog.ShowDialog();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				this.printDocument.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			this.UpdateScrollSize();
		}

		/// <summary>
		/// The page is the control's client area, or its whole size when zoomed in, when the
		/// scroll area is that size times the zoom.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			Size page = this.zoomRate > 1 ? this.Size : this.ClientSize;
			g.TranslateTransform(this.AutoScrollPosition.X, this.AutoScrollPosition.Y);
			g.ScaleTransform((float)this.zoomRate, (float)this.zoomRate);
			this.DrawChart(g, new RectangleF(0, 0, page.Width, page.Height), this.legendOption);
		}

		/// <summary>
		/// Mono's printer output places text apart from lines, so the chart is drawn into a bitmap
		/// of the margin bounds (in hundredths of an inch) and the page gets the bitmap.
		/// </summary>
		private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
		{
			using(Bitmap bitmap = new Bitmap(e.MarginBounds.Width, e.MarginBounds.Height))
			{
				bitmap.SetResolution(100, 100);
				using(Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					this.DrawChart(g, new RectangleF(0, 0, bitmap.Width, bitmap.Height), this.PrinterLegendOption);
				}
				e.Graphics.DrawImage(bitmap, e.MarginBounds);
			}
			e.HasMorePages = false;
		}

		private void UpdateScrollSize()
		{
			Size wanted = Size.Empty;
			if(this.zoomRate > 1)
			{
				wanted = new Size((int)(this.Width * this.zoomRate), (int)(this.Height * this.zoomRate));
			}
			if(this.AutoScrollMinSize != wanted)
			{
				this.AutoScrollMinSize = wanted;
			}
		}

		private void FitToData(Axis axis)
		{
			double min = double.MaxValue;
			double max = double.MinValue;
			bool any = false;
			foreach(Chart chart in this.charts)
			{
				if(this.AxisOf(chart, 1) != axis)
				{
					continue;
				}
				for(int i = 0; i < chart.Count; i++)
				{
					double value = chart.GetData(1, i);
					if(!double.IsNaN(value) && !double.IsInfinity(value))
					{
						min = Math.Min(min, value);
						max = Math.Max(max, value);
						any = true;
					}
				}
			}
			if(any)
			{
				axis.StartValue = min;
				axis.EndValue = max;
			}
		}

		/// <summary>
		/// The series' axis for the dimension: the secondary one when the series asked for it
		/// and it exists.
		/// </summary>
		private LineAxis AxisOf(Chart chart, int dimension)
		{
			LineAxis secondary = chart.UsesSecondaryAxis(dimension) ? this.secondaryAxes[dimension] : null;
			return secondary ?? this.axes[dimension];
		}

		private void DrawChart(Graphics g, RectangleF page, LegendOptionType legend)
		{
			if(this.axes == null)
			{
				return;
			}
			LineAxis xAxis = this.axes[0];
			LineAxis yAxis = this.axes[1];
			LineAxis y2Axis = this.secondaryAxes[1];
			Font font = this.Font;
			Font legendFont = this.legendTextFont ?? font;
			Font xFont = xAxis.LabelFont ?? font;
			Font yFont = yAxis.LabelFont ?? font;
			Font y2Font = y2Axis == null ? font : y2Axis.LabelFont ?? font;
			bool verticalX = xAxis.LabelTextOrientation == LabelTextOrientationType.VerticalAtTop;
			float lineHeight = font.GetHeight(g);

			List<Chart> ready = new List<Chart>();
			foreach(Chart chart in this.charts)
			{
				if(chart.ReadyToPaint)
				{
					ready.Add(chart);
				}
			}

			float top = page.Top + Pad;
			using(Font titleFont = new Font(font.FontFamily, font.Size + 4, FontStyle.Bold))
			using(SolidBrush titleBrush = new SolidBrush(this.titleColor.IsEmpty ? Color.Black : this.titleColor))
			{
				top = DrawCentred(g, this.title, titleFont, titleBrush, page, top);
				top = DrawCentred(g, this.subTitle, font, titleBrush, page, top);
			}
			// Room for half of the top y label, which is centred on the plot's top edge.
			top += Pad / 2 + lineHeight / 2;

			List<KeyValuePair<float, string>> xLabels = xAxis.GetLabels(xAxis.LabelOffset);
			List<KeyValuePair<float, string>> yLabels = yAxis.GetLabels(yAxis.LabelOffset);
			List<KeyValuePair<float, string>> y2Labels = y2Axis == null ? null : y2Axis.GetLabels(y2Axis.LabelOffset);
			float xLabelWidth = MaxWidth(g, xLabels, xFont);
			float xLabelHeight = verticalX ? xLabelWidth : xFont.GetHeight(g);
			float yLabelWidth = MaxWidth(g, yLabels, yFont);
			float y2LabelWidth = y2Axis == null ? 0 : MaxWidth(g, y2Labels, y2Font);

			float entryHeight = Math.Max(legendFont.GetHeight(g), 12);
			float entryWidth = 0;
			foreach(Chart chart in ready)
			{
				entryWidth = Math.Max(entryWidth, g.MeasureString(chart.LegendText ?? "", legendFont).Width);
			}
			entryWidth += SwatchWidth + 4;

			float left = page.Left + Pad;
			float right = page.Right - Pad;
			float bottom = page.Bottom - Pad;
			float legendRowsTop = 0;
			int perRow = Math.Max(1, this.displayLegendsPerRow);
			if(ready.Count > 0 && legend == LegendOptionType.VerticalRightTop)
			{
				right -= entryWidth + Pad;
			}
			else if(ready.Count > 0 && legend == LegendOptionType.BottomInLastSubPlot)
			{
				int rows = (ready.Count + perRow - 1) / perRow;
				legendRowsTop = bottom - rows * entryHeight;
				bottom = legendRowsTop - Pad / 2;
			}
			if(xAxis.Title != null)
			{
				bottom -= lineHeight;
			}
			bottom -= xLabelHeight + Tick + 2;
			if(yAxis.Title != null)
			{
				left += lineHeight + 2;
			}
			left += yLabelWidth + Tick + 2;
			if(y2Axis != null)
			{
				right -= Tick + 2 + y2LabelWidth + (y2Axis.Title != null ? lineHeight + 2 : 0);
			}
			else if(!verticalX)
			{
				right -= xLabelWidth / 2;
			}
			RectangleF plot = RectangleF.FromLTRB(left, top, right, bottom);
			if(plot.Width < 1 || plot.Height < 1)
			{
				return;
			}

			using(Pen gridPen = new Pen(Color.LightGray))
			{
				if(xAxis.HasGrid)
				{
					foreach(KeyValuePair<float, string> label in xLabels)
					{
						float x = plot.Left + label.Key * plot.Width;
						g.DrawLine(gridPen, x, plot.Top, x, plot.Bottom);
					}
				}
				DrawYGrid(g, gridPen, yAxis, yLabels, plot);
				DrawYGrid(g, gridPen, y2Axis, y2Labels, plot);
			}

			GraphicsState state = g.Save();
			g.SmoothingMode = SmoothingMode.AntiAlias;
			foreach(Chart chart in ready)
			{
				g.SetClip(plot, CombineMode.Intersect);
				chart.Paint(g, this.AxisOf(chart, 0), this.AxisOf(chart, 1), plot);
				g.Restore(state);
				state = g.Save();
				g.SmoothingMode = SmoothingMode.AntiAlias;
				chart.PaintMarkers(g, this.AxisOf(chart, 0), this.AxisOf(chart, 1), plot);
			}
			g.Restore(state);

			g.DrawRectangle(Pens.Black, plot.X, plot.Y, plot.Width, plot.Height);
			int xMarks = Math.Max(1, xAxis.MarkNumber);
			for(int i = 0; i <= xMarks; i++)
			{
				float x = plot.Left + plot.Width * i / xMarks;
				g.DrawLine(Pens.Black, x, plot.Bottom, x, plot.Bottom + Tick);
			}
			foreach(KeyValuePair<float, string> label in xLabels)
			{
				float x = plot.Left + label.Key * plot.Width;
				SizeF size = g.MeasureString(label.Value, xFont);
				if(verticalX)
				{
					// Turned a quarter clockwise, so the text reads downwards from the axis.
					GraphicsState turned = g.Save();
					g.TranslateTransform(x, plot.Bottom + Tick + 2);
					g.RotateTransform(90);
					g.DrawString(label.Value, xFont, Brushes.Black, 0, -size.Height / 2);
					g.Restore(turned);
				}
				else
				{
					g.DrawString(label.Value, xFont, Brushes.Black, x - size.Width / 2, plot.Bottom + Tick + 2);
				}
			}
			if(xAxis.Title != null)
			{
				float width = g.MeasureString(xAxis.Title, font).Width;
				g.DrawString(xAxis.Title, font, Brushes.Black, plot.Left + (plot.Width - width) / 2,
					plot.Bottom + Tick + 2 + xLabelHeight);
			}

			DrawYAxis(g, yAxis, yLabels, yFont, font, plot, plot.Left, -1, page.Left + Pad);
			if(y2Axis != null)
			{
				DrawYAxis(g, y2Axis, y2Labels, y2Font, font, plot, plot.Right, 1,
					plot.Right + Tick + 2 + y2LabelWidth + 2 + lineHeight);
			}

			if(ready.Count == 0)
			{
				return;
			}
			if(legend == LegendOptionType.VerticalRightTop)
			{
				for(int i = 0; i < ready.Count; i++)
				{
					DrawLegendEntry(g, ready[i], legendFont, page.Right - Pad - entryWidth,
						plot.Top + i * entryHeight, entryWidth, entryHeight);
				}
			}
			else if(legend == LegendOptionType.BottomInLastSubPlot)
			{
				float columnWidth = plot.Width / perRow;
				for(int i = 0; i < ready.Count; i++)
				{
					DrawLegendEntry(g, ready[i], legendFont, plot.Left + (i % perRow) * columnWidth,
						legendRowsTop + (i / perRow) * entryHeight, columnWidth - 4, entryHeight);
				}
			}
			else
			{
				RectangleF box = new RectangleF(plot.Right - entryWidth - 12, plot.Bottom - ready.Count * entryHeight - 8,
					entryWidth + 8, ready.Count * entryHeight + 4);
				using(SolidBrush back = new SolidBrush(this.BackColor))
				{
					g.FillRectangle(back, box);
				}
				g.DrawRectangle(Pens.Black, box.X, box.Y, box.Width, box.Height);
				for(int i = 0; i < ready.Count; i++)
				{
					DrawLegendEntry(g, ready[i], legendFont, box.Left + 4, box.Top + 2 + i * entryHeight,
						entryWidth, entryHeight);
				}
			}
		}

		/// <summary>
		/// Draws a non-empty text centred across the page and returns the top of what follows.
		/// </summary>
		private static float DrawCentred(Graphics g, string text, Font font, Brush brush, RectangleF page, float top)
		{
			if(string.IsNullOrEmpty(text))
			{
				return top;
			}
			SizeF size = g.MeasureString(text, font);
			g.DrawString(text, font, brush, page.Left + (page.Width - size.Width) / 2, top);
			return top + size.Height;
		}

		private static float MaxWidth(Graphics g, List<KeyValuePair<float, string>> labels, Font font)
		{
			float width = 0;
			foreach(KeyValuePair<float, string> label in labels)
			{
				width = Math.Max(width, g.MeasureString(label.Value, font).Width);
			}
			return width;
		}

		private static void DrawYGrid(Graphics g, Pen pen, Axis axis, List<KeyValuePair<float, string>> labels,
			RectangleF plot)
		{
			if(axis == null || !axis.HasGrid)
			{
				return;
			}
			foreach(KeyValuePair<float, string> label in labels)
			{
				float y = plot.Bottom - label.Key * plot.Height;
				g.DrawLine(pen, plot.Left, y, plot.Right, y);
			}
		}

		/// <summary>
		/// Marks, labels and title of a y axis at edge; side -1 puts them to the left, 1 to the
		/// right. The title is turned to read upwards on the left and downwards on the right,
		/// its outer edge at titleX.
		/// </summary>
		private static void DrawYAxis(Graphics g, Axis axis, List<KeyValuePair<float, string>> labels, Font labelFont,
			Font titleFont, RectangleF plot, float edge, int side, float titleX)
		{
			int marks = Math.Max(1, axis.MarkNumber);
			for(int i = 0; i <= marks; i++)
			{
				float y = plot.Bottom - plot.Height * i / marks;
				g.DrawLine(Pens.Black, edge, y, edge + side * Tick, y);
			}
			foreach(KeyValuePair<float, string> label in labels)
			{
				float y = plot.Bottom - label.Key * plot.Height;
				SizeF size = g.MeasureString(label.Value, labelFont);
				float x = side < 0 ? edge - Tick - 2 - size.Width : edge + Tick + 2;
				g.DrawString(label.Value, labelFont, Brushes.Black, x, y - size.Height / 2);
			}
			if(axis.Title != null)
			{
				float width = g.MeasureString(axis.Title, titleFont).Width;
				GraphicsState state = g.Save();
				g.TranslateTransform(titleX, plot.Top + plot.Height / 2);
				g.RotateTransform(side < 0 ? -90 : 90);
				g.DrawString(axis.Title, titleFont, Brushes.Black, -width / 2, 0);
				g.Restore(state);
			}
		}

		private static void DrawLegendEntry(Graphics g, Chart chart, Font font, float x, float y, float width,
			float height)
		{
			GraphicsState state = g.Save();
			g.SmoothingMode = SmoothingMode.AntiAlias;
			chart.PaintSwatch(g, new RectangleF(x, y, SwatchWidth, height));
			g.Restore(state);
			using(StringFormat format = new StringFormat(StringFormatFlags.NoWrap))
			{
				format.Trimming = StringTrimming.EllipsisCharacter;
				format.LineAlignment = StringAlignment.Center;
				g.DrawString(chart.LegendText ?? "", font, Brushes.Black,
					new RectangleF(x + SwatchWidth + 4, y, Math.Max(1, width - SwatchWidth - 4), height), format);
			}
		}
	}
}
