// Stand-in for the chart control library the viewer was drawn with. That library is not
// available here, and Mono's System.Windows.Forms.DataVisualization is not implemented: this
// plain version keeps what it is given and draws it plainly.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace SimpleCharting
{
	public enum MarkerStyleType
	{
		RectangleMarker = 0,
		TriangleMarker = 1,
		// The marker dialog calls this one "Diamond", and it is drawn as one.
		RightTriangleMarker = 2,
		CircleMarker = 3
	}

	public enum LegendOptionType
	{
		VerticalRightTop,
		BottomInLastSubPlot,
		EmbedBottomRightCorner
	}

	public enum ChartType
	{
		LineChart,
		BarChart
	}

	public enum CoordinateSystemType
	{
		Cartesian
	}

	public enum LabelTextOrientationType
	{
		Horizontal,
		VerticalAtTop
	}

	public enum BorderStyleType
	{
		BorderNone
	}

	public class Axis
	{
		private readonly Dictionary<int, string> labelTexts = new Dictionary<int, string>();

		public string Title { get; set; }

		public double StartValue { get; set; }

		public double EndValue { get; set; } = 1;

		/// <summary>
		/// Number of intervals between marks.
		/// </summary>
		public int MarkNumber { get; set; } = 1;

		/// <summary>
		/// Number of intervals between labels, so LabelNumber + 1 labels.
		/// </summary>
		public int LabelNumber { get; set; } = 1;

		public string LabelTextFormat { get; set; } = "G6";

		public bool HasGrid { get; set; } = true;

		/// <summary>
		/// Label index shows this text instead of its value.
		/// </summary>
		public void SetLabelText(int index, string text)
		{
			this.labelTexts[index] = text;
		}

		/// <summary>
		/// Maps a value to a position between from (StartValue) and to (EndValue). A zero range
		/// puts everything in the middle; the result is kept within a range GDI+ can draw.
		/// </summary>
		internal float ToPixel(double value, float from, float to)
		{
			double span = this.EndValue - this.StartValue;
			double fraction = span == 0 || double.IsNaN(span) || double.IsInfinity(span)
				? 0.5 : (value - this.StartValue) / span;
			if(double.IsNaN(fraction))
			{
				fraction = 0;
			}
			fraction = Math.Max(-1000, Math.Min(1000, fraction));
			return (float)(from + fraction * (to - from));
		}

		/// <summary>
		/// The labels as (fraction of the axis, text), the first offset intervals from the start.
		/// Labels past EndValue are left out.
		/// </summary>
		internal List<KeyValuePair<float, string>> GetLabels(float offset)
		{
			List<KeyValuePair<float, string>> labels = new List<KeyValuePair<float, string>>();
			int count = Math.Max(1, this.LabelNumber);
			for(int i = 0; i <= count; i++)
			{
				double fraction = (i + (double)offset) / count;
				if(fraction > 1.000001)
				{
					break;
				}
				string text;
				if(!this.labelTexts.TryGetValue(i, out text))
				{
					double value = this.StartValue + fraction * (this.EndValue - this.StartValue);
					text = value.ToString(this.LabelTextFormat, CultureInfo.CurrentCulture);
				}
				labels.Add(new KeyValuePair<float, string>((float)fraction, text ?? ""));
			}
			return labels;
		}
	}

	public class LineAxis : Axis
	{
		public LabelTextOrientationType LabelTextOrientation { get; set; }

		/// <summary>
		/// Labels sit at (i + LabelOffset) label intervals from the start.
		/// </summary>
		public float LabelOffset { get; set; }

		/// <summary>
		/// Null draws the labels in the control's font.
		/// </summary>
		public Font LabelFont { get; set; }
	}

	/// <summary>
	/// A data series: x (dimension 0) and y (dimension 1) for a fixed number of points.
	/// </summary>
	public abstract class Chart
	{
		private readonly SChart owner;
		private readonly double[][] data;
		private readonly bool[] useSecondary = new bool[2];
		private bool readyToPaint;

		internal Chart(SChart owner, int points)
		{
			this.owner = owner;
			this.data = new double[][] { new double[points], new double[points] };
		}

		public string LegendText { get; set; }

		/// <summary>
		/// Only ready series are drawn and listed in the legend.
		/// </summary>
		public bool ReadyToPaint
		{
			get { return this.readyToPaint; }
			set
			{
				this.readyToPaint = value;
				this.owner.Repaint();
			}
		}

		public void SetData(int dimension, int index, double value)
		{
			this.data[dimension][index] = value;
		}

		/// <summary>
		/// The series is drawn against the secondary axis of that dimension.
		/// </summary>
		public void SetUseSecondaryAxis(int dimension)
		{
			this.useSecondary[dimension] = true;
		}

		internal int Count
		{
			get { return this.data[0].Length; }
		}

		internal double GetData(int dimension, int index)
		{
			return this.data[dimension][index];
		}

		internal bool UsesSecondaryAxis(int dimension)
		{
			return this.useSecondary[dimension];
		}

		internal PointF[] ToPixels(Axis x, Axis y, RectangleF plot)
		{
			PointF[] points = new PointF[this.Count];
			for(int i = 0; i < points.Length; i++)
			{
				points[i] = new PointF(x.ToPixel(this.data[0][i], plot.Left, plot.Right),
					y.ToPixel(this.data[1][i], plot.Bottom, plot.Top));
			}
			return points;
		}

		internal abstract void Paint(Graphics g, Axis x, Axis y, RectangleF plot);

		internal virtual void PaintMarkers(Graphics g, Axis x, Axis y, RectangleF plot)
		{
		}

		/// <summary>
		/// The legend's sample of this series.
		/// </summary>
		internal abstract void PaintSwatch(Graphics g, RectangleF box);
	}

	public class LineChart : Chart
	{
		internal LineChart(SChart owner, int points) : base(owner, points)
		{
		}

		/// <summary>
		/// Null draws in black.
		/// </summary>
		public Pen LinePen { get; set; }

		public MarkerStyleType DataMarkerStyle { get; set; }

		/// <summary>
		/// Half width of the markers; 0 draws none.
		/// </summary>
		public int DataMarkerSize { get; set; } = 4;

		private Pen Pen
		{
			get { return this.LinePen ?? Pens.Black; }
		}

		internal override void Paint(Graphics g, Axis x, Axis y, RectangleF plot)
		{
			if(this.Count > 1)
			{
				g.DrawLines(this.Pen, this.ToPixels(x, y, plot));
			}
		}

		/// <summary>
		/// Only points inside the plot get a marker.
		/// </summary>
		internal override void PaintMarkers(Graphics g, Axis x, Axis y, RectangleF plot)
		{
			if(this.DataMarkerSize <= 0)
			{
				return;
			}
			RectangleF inside = RectangleF.Inflate(plot, 0.5F, 0.5F);
			foreach(PointF point in this.ToPixels(x, y, plot))
			{
				if(inside.Contains(point))
				{
					new DataMarker(this.Pen.Color, point, this.DataMarkerStyle, this.DataMarkerSize).Paint(g);
				}
			}
		}

		internal override void PaintSwatch(Graphics g, RectangleF box)
		{
			float middle = box.Top + box.Height / 2;
			g.DrawLine(this.Pen, box.Left, middle, box.Right, middle);
			if(this.DataMarkerSize > 0)
			{
				PointF centre = new PointF(box.Left + box.Width / 2, middle);
				new DataMarker(this.Pen.Color, centre, this.DataMarkerStyle, this.DataMarkerSize).Paint(g);
			}
		}
	}

	public class BlockChart : Chart
	{
		internal BlockChart(SChart owner, int points) : base(owner, points)
		{
		}

		/// <summary>
		/// Null fills in gray.
		/// </summary>
		public Brush BlockBrush { get; set; }

		private Brush Brush
		{
			get { return this.BlockBrush ?? Brushes.Gray; }
		}

		/// <summary>
		/// Bars are centred on their x values, 0.6 of the closest spacing wide (of one label
		/// interval for a single bar), and rise from 0, or from the axis end nearer to 0.
		/// </summary>
		internal override void Paint(Graphics g, Axis x, Axis y, RectangleF plot)
		{
			PointF[] points = this.ToPixels(x, y, plot);
			float gap = plot.Width / Math.Max(1, x.LabelNumber);
			float[] xs = new float[points.Length];
			for(int i = 0; i < xs.Length; i++)
			{
				xs[i] = points[i].X;
			}
			Array.Sort(xs);
			for(int i = 1; i < xs.Length; i++)
			{
				float step = xs[i] - xs[i - 1];
				if(step > 0 && (i == 1 || step < gap))
				{
					gap = step;
				}
			}
			float width = gap * 0.6F;
			double low = Math.Min(y.StartValue, y.EndValue);
			double high = Math.Max(y.StartValue, y.EndValue);
			float baseline = y.ToPixel(Math.Max(low, Math.Min(high, 0)), plot.Bottom, plot.Top);
			foreach(PointF point in points)
			{
				float top = Math.Min(point.Y, baseline);
				g.FillRectangle(this.Brush, point.X - width / 2, top, width, Math.Abs(point.Y - baseline));
			}
		}

		internal override void PaintSwatch(Graphics g, RectangleF box)
		{
			g.FillRectangle(this.Brush, box.Left + 2, box.Top + 2, box.Width - 4, box.Height - 4);
		}
	}

	/// <summary>
	/// A filled marker of the given style centred at a point, offsetX being its half width.
	/// </summary>
	public class DataMarker
	{
		private readonly Color color;
		private readonly PointF center;
		private readonly MarkerStyleType style;
		private readonly float offsetX;

		public DataMarker(Color color, Point center, MarkerStyleType style, int offsetX)
			: this(color, new PointF(center.X, center.Y), style, offsetX)
		{
		}

		internal DataMarker(Color color, PointF center, MarkerStyleType style, float offsetX)
		{
			this.color = color;
			this.center = center;
			this.style = style;
			this.offsetX = offsetX;
		}

		public void Paint(Graphics g)
		{
			float x = this.center.X;
			float y = this.center.Y;
			float r = this.offsetX;
			using(SolidBrush brush = new SolidBrush(this.color))
			{
				switch(this.style)
				{
					case MarkerStyleType.TriangleMarker:
						g.FillPolygon(brush, new PointF[] { new PointF(x, y - r), new PointF(x + r, y + r),
							new PointF(x - r, y + r) });
						break;
					case MarkerStyleType.RightTriangleMarker:
						g.FillPolygon(brush, new PointF[] { new PointF(x, y - r), new PointF(x + r, y),
							new PointF(x, y + r), new PointF(x - r, y) });
						break;
					case MarkerStyleType.CircleMarker:
						g.FillEllipse(brush, x - r, y - r, 2 * r, 2 * r);
						break;
					default:
						g.FillRectangle(brush, x - r, y - r, 2 * r, 2 * r);
						break;
				}
			}
		}
	}
}
