namespace eWallet
{
	partial class EnterAuthorizationCodeDialog
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterAuthorizationCodeDialog));
			this.labelTitle = new DevComponents.DotNetBar.LabelX();
			this.textBoxCode = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.buttonSubmit = new DevComponents.DotNetBar.ButtonX();
			this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
			this.SuspendLayout();
			// 
			// labelTitle
			// 
			resources.ApplyResources(this.labelTitle, "labelTitle");
			this.labelTitle.Name = "labelTitle";
			this.labelTitle.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelTitle.WordWrap = true;
			// 
			// textBoxCode
			// 
			this.textBoxCode.Border.Class = "TextBoxBorder";
			this.textBoxCode.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			resources.ApplyResources(this.textBoxCode, "textBoxCode");
			this.textBoxCode.Name = "textBoxCode";
			// 
			// buttonSubmit
			// 
			this.buttonSubmit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonSubmit.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.buttonSubmit.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonSubmit, "buttonSubmit");
			this.buttonSubmit.Name = "buttonSubmit";
			this.buttonSubmit.Click += new System.EventHandler(this.buttonSubmit_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			// 
			// EnterAuthorizationCodeDialog
			// 
			this.AcceptButton = this.buttonSubmit;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonSubmit);
			this.Controls.Add(this.textBoxCode);
			this.Controls.Add(this.labelTitle);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EnterAuthorizationCodeDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler(this.EnterAuthorizationCodeDialog_Load);
			this.ResumeLayout(false);
		}

		private DevComponents.DotNetBar.LabelX labelTitle;
		private DevComponents.DotNetBar.Controls.TextBoxX textBoxCode;
		private DevComponents.DotNetBar.ButtonX buttonSubmit;
		private DevComponents.DotNetBar.ButtonX buttonCancel;
	}
}
