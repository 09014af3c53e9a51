using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using eWallet.Properties;

namespace AboutDialogs
{
	internal partial class AboutForm
	{
		private IContainer components;

		private LabelX labelX1;

		private LabelX labelVersion;

		private LabelX labelEncryption;

		private LabelX labelCopyright;

		private LabelX labelUrl;

		private LabelX labelRegistrationName;

		private LabelX labelRegistrationKey;

		private LabelX labelRegisteredInfo;

		private ButtonX buttonRegister;

		private ButtonX buttonHowToBuy;

		private PanelEx panelEx1;

		private LabelX labelX4;

		private ButtonX buttonUpdates;

		private LabelX labelSupportID;

		private LabelX labelWhatsNew;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager(typeof(AboutForm));
			this.labelX1 = new LabelX();
			this.labelVersion = new LabelX();
			this.labelEncryption = new LabelX();
			this.labelCopyright = new LabelX();
			this.labelUrl = new LabelX();
			this.labelRegistrationName = new LabelX();
			this.labelRegistrationKey = new LabelX();
			this.labelRegisteredInfo = new LabelX();
			this.buttonRegister = new ButtonX();
			this.buttonHowToBuy = new ButtonX();
			this.panelEx1 = new PanelEx();
			this.labelSupportID = new LabelX();
			this.buttonUpdates = new ButtonX();
			this.labelX4 = new LabelX();
			this.labelWhatsNew = new LabelX();
			this.panelEx1.SuspendLayout();
			base.SuspendLayout();

			this.labelX1.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelX1, "labelX1");
			this.labelX1.Name = "labelX1";

			this.labelVersion.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelVersion, "labelVersion");
			this.labelVersion.ForeColor = Color.White;
			this.labelVersion.Name = "labelVersion";
			this.labelVersion.TextAlignment = StringAlignment.Center;
			this.labelVersion.Click += new EventHandler(this.labelVersion_Click);

			this.labelEncryption.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelEncryption, "labelEncryption");
			this.labelEncryption.ForeColor = Color.White;
			this.labelEncryption.Name = "labelEncryption";
			this.labelEncryption.TextAlignment = StringAlignment.Center;

			this.labelCopyright.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelCopyright, "labelCopyright");
			this.labelCopyright.ForeColor = Color.White;
			this.labelCopyright.Name = "labelCopyright";
			this.labelCopyright.TextAlignment = StringAlignment.Center;

			this.labelUrl.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelUrl, "labelUrl");
			this.labelUrl.Name = "labelUrl";
			this.labelUrl.TextAlignment = StringAlignment.Center;
			this.labelUrl.MarkupLinkClick += new MarkupLinkClickEventHandler(this.labelUrl_MarkupLinkClick);

			this.labelRegistrationName.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelRegistrationName, "labelRegistrationName");
			this.labelRegistrationName.ForeColor = Color.White;
			this.labelRegistrationName.Name = "labelRegistrationName";
			this.labelRegistrationName.TextAlignment = StringAlignment.Center;

			this.labelRegistrationKey.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelRegistrationKey, "labelRegistrationKey");
			this.labelRegistrationKey.ForeColor = Color.White;
			this.labelRegistrationKey.Name = "labelRegistrationKey";
			this.labelRegistrationKey.TextAlignment = StringAlignment.Center;

			this.labelRegisteredInfo.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelRegisteredInfo, "labelRegisteredInfo");
			this.labelRegisteredInfo.ForeColor = Color.White;
			this.labelRegisteredInfo.Name = "labelRegisteredInfo";
			this.labelRegisteredInfo.TextAlignment = StringAlignment.Center;

			this.buttonRegister.AccessibleRole = AccessibleRole.PushButton;
			this.buttonRegister.ColorTable = eButtonColor.OrangeWithBackground;
			this.buttonRegister.FocusCuesEnabled = false;
			resources.ApplyResources(this.buttonRegister, "buttonRegister");
			this.buttonRegister.Image = Resources.RegisterButton;
			this.buttonRegister.ImagePosition = eImagePosition.Right;
			this.buttonRegister.Name = "buttonRegister";
			this.buttonRegister.Click += new EventHandler(this.buttonRegister_Click);

			this.buttonHowToBuy.AccessibleRole = AccessibleRole.PushButton;
			this.buttonHowToBuy.ColorTable = eButtonColor.OrangeWithBackground;
			this.buttonHowToBuy.FocusCuesEnabled = false;
			resources.ApplyResources(this.buttonHowToBuy, "buttonHowToBuy");
			this.buttonHowToBuy.Image = Resources.PurchaseButton;
			this.buttonHowToBuy.ImagePosition = eImagePosition.Right;
			this.buttonHowToBuy.Name = "buttonHowToBuy";
			this.buttonHowToBuy.Click += new EventHandler(this.buttonHowToBuy_Click);

			this.panelEx1.CanvasColor = SystemColors.Control;
			this.panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
			this.panelEx1.Controls.Add(this.labelWhatsNew);
			this.panelEx1.Controls.Add(this.labelSupportID);
			this.panelEx1.Controls.Add(this.buttonUpdates);
			this.panelEx1.Controls.Add(this.labelEncryption);
			this.panelEx1.Controls.Add(this.labelRegisteredInfo);
			this.panelEx1.Controls.Add(this.buttonHowToBuy);
			this.panelEx1.Controls.Add(this.buttonRegister);
			this.panelEx1.Controls.Add(this.labelVersion);
			this.panelEx1.Controls.Add(this.labelRegistrationKey);
			this.panelEx1.Controls.Add(this.labelUrl);
			this.panelEx1.Controls.Add(this.labelRegistrationName);
			this.panelEx1.Controls.Add(this.labelCopyright);
			this.panelEx1.Controls.Add(this.labelX4);
			this.panelEx1.DisabledBackColor = Color.Empty;
			resources.ApplyResources(this.panelEx1, "panelEx1");
			this.panelEx1.Name = "panelEx1";
			this.panelEx1.Style.Alignment = StringAlignment.Center;
			this.panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
			this.panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
			this.panelEx1.Style.BackgroundImage = Resources.AboutBackground;
			this.panelEx1.Style.Border = eBorderType.SingleLine;
			this.panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
			this.panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			this.panelEx1.Style.GradientAngle = 90;

			this.labelSupportID.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelSupportID, "labelSupportID");
			this.labelSupportID.ForeColor = Color.White;
			this.labelSupportID.Name = "labelSupportID";
			this.labelSupportID.TextAlignment = StringAlignment.Center;
			this.labelSupportID.Click += new EventHandler(this.labelSupportID_Click);

			this.buttonUpdates.AccessibleRole = AccessibleRole.PushButton;
			this.buttonUpdates.ColorTable = eButtonColor.OrangeWithBackground;
			this.buttonUpdates.FocusCuesEnabled = false;
			this.buttonUpdates.Image = Resources.CheckForUpdatesButton;
			this.buttonUpdates.ImagePosition = eImagePosition.Right;
			resources.ApplyResources(this.buttonUpdates, "buttonUpdates");
			this.buttonUpdates.Name = "buttonUpdates";
			this.buttonUpdates.Click += new EventHandler(this.buttonUpdates_Click);

			this.labelX4.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelX4, "labelX4");
			this.labelX4.ForeColor = Color.White;
			this.labelX4.Name = "labelX4";
			this.labelX4.TextAlignment = StringAlignment.Center;
			this.labelX4.TextLineAlignment = StringAlignment.Near;
			this.labelX4.WordWrap = true;

			this.labelWhatsNew.BackgroundStyle.CornerType = eCornerType.Square;
			resources.ApplyResources(this.labelWhatsNew, "labelWhatsNew");
			this.labelWhatsNew.Name = "labelWhatsNew";
			this.labelWhatsNew.TextAlignment = StringAlignment.Center;
			this.labelWhatsNew.Click += new EventHandler(this.labelWhatsNew_Click);

			base.AutoScaleMode = AutoScaleMode.None;
			resources.ApplyResources(this, "$this");
			base.Controls.Add(this.panelEx1);
			this.DoubleBuffered = true;
			this.EnableGlass = false;
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = "AboutForm";
			base.ShowIcon = false;
			base.ShowInTaskbar = false;
			base.SizeGripStyle = SizeGripStyle.Hide;
			this.Load += new EventHandler(this.AboutForm_Load);
			this.panelEx1.ResumeLayout(false);
			base.ResumeLayout(false);
		}
	}
}
