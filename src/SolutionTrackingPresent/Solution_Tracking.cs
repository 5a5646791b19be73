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
}
