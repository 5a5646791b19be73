using System;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using SimpleCharting;
using PimsSolutionTracking;

namespace SolutionTrackingPresent
{
	public enum PIMSType
	{
		PIMS,
		PPIMS,
		MPIMS,
		XPIMS
	};


	/// <summary>
	/// This GUID and the member order form the COM contract with hosts and must stay fixed.
	/// </summary>
	[Guid("32fc57f5-0333-412b-bd6d-222ee5091af6")]
	[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
	[ComVisible(true)]
	public interface ISolutionTracking
	{
		string DatabasePath{get; set;}
		void Show();
		/// <summary>
		/// Returns a window handle for the embedded viewer inside the host's parent window.
		/// </summary>
		IntPtr ShowInFrame(IntPtr parent);
	}

	/// <summary>
	/// The class the host program creates to open the viewer on a results database.
	/// </summary>
	[Guid("4ba0dae1-049e-4d81-a101-88f0278d276e")]
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class SolutionTracking : ISolutionTracking
	{
		private string databasePath;
		private GeneralInfoDataSrc generalInfoDataSrc;

		/// <summary>
		/// Connects to the database and reads the model and period descriptions, which the viewer
		/// reads on load without asking for them.
		/// </summary>
		public string DatabasePath
		{
			get {return databasePath;}
			set
			{
				databasePath = value;
				generalInfoDataSrc = new GeneralInfoDataSrc();
				generalInfoDataSrc.DatabaseConnection = new OleDbConnection(
					"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + value);
				generalInfoDataSrc.ReadDescriptions(DescriptionOptionType.Model);
				generalInfoDataSrc.ReadDescriptions(DescriptionOptionType.Period);
			}
		}

		public void Show()
		{
			new FrmSolutionMain(generalInfoDataSrc, IntPtr.Zero).Show();
		}

		public IntPtr ShowInFrame(IntPtr parent)
		{
			FrmSolutionMain aForm = new FrmSolutionMain(generalInfoDataSrc, parent);
			aForm.Show();
			return aForm.Handle;
		}
	}
}
