namespace eWallet
{
	partial class EnterPasswordForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EnterPasswordForm));
			this.buttonOK = new DevComponents.DotNetBar.ButtonX();
			this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
			this.textBoxPassword = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.labelPasswordPrompt = new DevComponents.DotNetBar.LabelX();
			this.labelPasswordLastSet = new DevComponents.DotNetBar.LabelX();
			this.errorLabel = new DevComponents.DotNetBar.LabelX();
			this.hintLabel = new DevComponents.DotNetBar.LabelX();
			this.bottomPanel = new DevComponents.DotNetBar.PanelEx();
			this.toggleHintLabel = new System.Windows.Forms.LinkLabel();
			this.forgotPasswordLabel = new System.Windows.Forms.LinkLabel();
			this.bottomPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonOK
			// 
			this.buttonOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonOK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Click += new System.EventHandler(this.OnButtonOKClick);
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.Name = "buttonCancel";
			// 
			// textBoxPassword
			// 
			// 
			// 
			// 
			this.textBoxPassword.Border.Class = "TextBoxBorder";
			this.textBoxPassword.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.UseSystemPasswordChar = true;
			this.textBoxPassword.TextChanged += new System.EventHandler(this.OnTextBoxPasswordTextChanged);
			// 
			// labelPasswordPrompt
			// 
			// 
			// 
			// 
			this.labelPasswordPrompt.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.labelPasswordPrompt, "label1");
			this.labelPasswordPrompt.Name = "label1";
			this.labelPasswordPrompt.WordWrap = true;
			// 
			// labelPasswordLastSet
			// 
			// 
			// 
			// 
			this.labelPasswordLastSet.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.labelPasswordLastSet, "labelPasswordLastSet");
			this.labelPasswordLastSet.Name = "labelPasswordLastSet";
			this.labelPasswordLastSet.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.labelPasswordLastSet.WordWrap = true;
			// 
			// errorLabel
			// 
			// 
			// 
			// 
			this.errorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.errorLabel, "errorLabel");
			this.errorLabel.ForeColor = System.Drawing.Color.Red;
			this.errorLabel.Name = "errorLabel";
			// 
			// hintLabel
			// 
			// 
			// 
			// 
			this.hintLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			resources.ApplyResources(this.hintLabel, "hintLabel");
			this.hintLabel.Name = "hintLabel";
			this.hintLabel.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this.hintLabel.WordWrap = true;
			// 
			// bottomPanel
			// 
			this.bottomPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.bottomPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.bottomPanel.Controls.Add(this.buttonOK);
			this.bottomPanel.Controls.Add(this.buttonCancel);
			this.bottomPanel.Controls.Add(this.labelPasswordLastSet);
			this.bottomPanel.DisabledBackColor = System.Drawing.Color.Empty;
			resources.ApplyResources(this.bottomPanel, "bottomPanel");
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.bottomPanel.Style.BackColor1.Alpha = ((byte)(0));
			this.bottomPanel.Style.BackColor1.Color = System.Drawing.Color.Transparent;
			this.bottomPanel.Style.BackColor2.Alpha = ((byte)(0));
			this.bottomPanel.Style.BackColor2.Color = System.Drawing.Color.Transparent;
			this.bottomPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.bottomPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.bottomPanel.Style.GradientAngle = 90;
			// 
			// toggleHintLabel
			// 
			this.toggleHintLabel.ActiveLinkColor = System.Drawing.Color.Blue;
			resources.ApplyResources(this.toggleHintLabel, "toggleHintLabel");
			this.toggleHintLabel.Name = "toggleHintLabel";
			this.toggleHintLabel.TabStop = true;
			this.toggleHintLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkShowHide);
			// 
			// forgotPasswordLabel
			// 
			this.forgotPasswordLabel.ActiveLinkColor = System.Drawing.Color.Blue;
			resources.ApplyResources(this.forgotPasswordLabel, "forgotPasswordLabel");
			this.forgotPasswordLabel.Name = "forgotPasswordLabel";
			this.forgotPasswordLabel.TabStop = true;
			this.forgotPasswordLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkResetPassword);
			// 
			// EnterPasswordForm
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.forgotPasswordLabel);
			this.Controls.Add(this.toggleHintLabel);
			this.Controls.Add(this.bottomPanel);
			this.Controls.Add(this.hintLabel);
			this.Controls.Add(this.errorLabel);
			this.Controls.Add(this.labelPasswordPrompt);
			this.Controls.Add(this.textBoxPassword);
			this.DoubleBuffered = true;
			this.EnableGlass = false;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EnterPasswordForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.bottomPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DevComponents.DotNetBar.ButtonX buttonOK;
		private DevComponents.DotNetBar.ButtonX buttonCancel;
		private DevComponents.DotNetBar.Controls.TextBoxX textBoxPassword;
		private DevComponents.DotNetBar.LabelX labelPasswordPrompt;
		private DevComponents.DotNetBar.LabelX labelPasswordLastSet;
		private DevComponents.DotNetBar.LabelX errorLabel;
		private DevComponents.DotNetBar.LabelX hintLabel;
		private DevComponents.DotNetBar.PanelEx bottomPanel;
		private System.Windows.Forms.LinkLabel toggleHintLabel;
		private System.Windows.Forms.LinkLabel forgotPasswordLabel;
	}
}
