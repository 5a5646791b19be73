// Stand-in for the host program's embedding library, whose base class lets a form sit inside
// one of the host's own windows. The host program is not available here: this plain version
// embeds the form in a control of this process, or leaves it a top-level window.
using System;
using System.Windows.Forms;

namespace MFCViewEmbedShare
{
	public class MFCCViewEmbed : Form
	{
		/// <summary>
		/// A non-zero parent that is the handle of a control of this process takes the form in as
		/// a borderless child filling it; otherwise the form stays an ordinary top-level window.
		/// </summary>
		public MFCCViewEmbed(IntPtr parent)
		{
			Control host = parent == IntPtr.Zero ? null : Control.FromHandle(parent);
			if(host != null)
			{
				this.TopLevel = false;
				this.FormBorderStyle = FormBorderStyle.None;
				this.Dock = DockStyle.Fill;
				host.Controls.Add(this);
			}
		}

		/// <summary>
		/// As the host does, an embedded form's menu is shown in the window that holds it. Mono opens
		/// no drop-down of a MainMenu moved to another form, so that window gets a copy; the copy's
		/// items keep their Click handlers.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if(!this.TopLevel && this.Menu != null)
			{
				this.Parent.FindForm().Menu = this.Menu.CloneMenu();
			}
		}
	}
}
