/*
 * A modal dialog in which the user picks the device type to sync with. Each device button records
 * a DeviceType in selectedDeviceType through its Click handler and also closes the dialog with
 * DialogResult.OK. Callers should therefore read SelectedDeviceType only after ShowDialog returns
 * OK. Cancel, or Escape, closes with Cancel and leaves the field at its default value. Tooltips
 * are switched on or off on every Load according to the DisableTooltips setting.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using SyncDotNet;

using System.Runtime.CompilerServices;

namespace eWallet
{
	/// <summary>
	/// Dialog for choosing the type of device to sync with.
	/// </summary>
	public class ChooseDeviceTypeDialog : DevComponents.DotNetBar.Office2007Form
	{
	    /// <summary>
	    /// Constructor for Device Type
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		public ChooseDeviceTypeDialog()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

	    /// <summary>
	    /// Gets the selected device type
	    /// </summary>
	    public DeviceType SelectedDeviceType
	    {
	        // Holds whatever the last clicked device button stored, or the enum's default if no
	        // device button was clicked.
	        [MethodImpl(MethodImplOptions.NoInlining)]
	        get { return selectedDeviceType; }
	    }
		
	    /// <summary>
	    /// Event for device type
	    /// <param name="sender">Object sender</param>
	    /// <param name="e">EventArgs</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void ChooseNewDeviceTooltip( object sender, EventArgs e )
		{
			// Runs on every Load, so a change to the setting takes effect the next time the dialog
			// is shown.
			SuperTooltip1.Enabled = !Properties.Settings.Default.DisableTooltips;
		}

		/// <summary>
	    /// Event for setting device type to Window Mobile
	    /// <param name="sender">Object sender</param>
	    /// <param name="e">EventArgs</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonWindowsMobile_Click(object sender, EventArgs e)
		{
			selectedDeviceType = DeviceType.WindowsMobile;
		}

		/// <summary>
	    /// Event for setting device type to iPhone
	    /// <param name="sender">Object sender</param>
	    /// <param name="e">EventArgs</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void buttoniPhone_Click(object sender, EventArgs e)
		{
			selectedDeviceType = DeviceType.iPhone;
		}

	    /// <summary>
	    /// Event for setting device type to BlackBerry
	    /// <param name="sender">Object sender</param>
	    /// <param name="e">EventArgs</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonBlackBerry_Click(object sender, EventArgs e)
		{
			selectedDeviceType = DeviceType.BlackBerry;
		}

	    /// <summary>
	    /// Event for setting device type to Another Computer
	    /// <param name="sender">Object sender</param>
	    /// <param name="e">EventArgs</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonAnotherComputer_Click(object sender, EventArgs e)
		{
			// This button stores DeviceType.RemoteLocation.
			selectedDeviceType = DeviceType.RemoteLocation;
		}

	    /// <summary>
	    /// Event for setting device type to Remote Location
	    /// <param name="sender">Object sender</param>
	    /// <param name="e">EventArgs</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonRemoteLocation_Click(object sender, EventArgs e)
		{
			// This button stores DeviceType.FtpRemoteLocation, which is a different value from the
			// one stored by buttonAnotherComputer.
			selectedDeviceType = DeviceType.FtpRemoteLocation;
		}

	    /// <summary>
	    /// Event for setting device type to Android
	    /// <param name="sender">Object sender</param>
	    /// <param name="e">EventArgs</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonAndroid_Click(object sender, EventArgs e)
		{
			selectedDeviceType = DeviceType.Android;
		}

	    /// <summary>
	    /// Event for setting device type to Android over Wi-Fi
	    /// <param name="sender">Object sender</param>
	    /// <param name="e">EventArgs</param>
	    /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
		private void buttonAndroidWireless_Click(object sender, EventArgs e)
		{
			selectedDeviceType = DeviceType.AndroidWireless;
		}

	    /// <summary>
	    /// Clean up any resources being used.
	    /// </summary>
	    /// <param name="disposing">Dispose flag</param>
	    [MethodImpl(MethodImplOptions.NoInlining)]
		protected override void Dispose( bool disposing )
		{
			// The container is disposed only on an explicit Dispose, never from the finalizer
			// path.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Captions, sizes and tooltip texts are loaded from the form's resources by control name,
		/// so renaming a control also requires renaming its resource keys. Each device button gets
		/// DialogResult.OK and its own Click handler. buttonCancel gets Cancel and is made the
		/// form's CancelButton.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void InitializeComponent()
		{
			ComponentResourceManager resources = new ComponentResourceManager( typeof( ChooseDeviceTypeDialog ) );
			this.labelAndroid = new LabelX();
			this.buttonWindowsMobile = new ButtonX();
			this.buttoniPhone = new ButtonX();
			this.buttonBlackBerry = new ButtonX();
			this.buttonAnotherComputer = new ButtonX();
			this.buttonRemoteLocation = new ButtonX();
			this.buttonCancel = new ButtonX();
			this.SuperTooltip1 = new SuperTooltip();
			this.buttonAndroid = new ButtonX();
			this.buttonAndroidWireless = new ButtonX();
			this.SuspendLayout();
			// 
			// labelAndroid
			// 
			this.labelAndroid.BackgroundStyle.Class = "";
			resources.ApplyResources( this.labelAndroid, "labelAndroid" );
			this.labelAndroid.Name = "labelAndroid";
			// 
			// buttonWindowsMobile
			// 
			this.buttonWindowsMobile.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonWindowsMobile.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonWindowsMobile.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonWindowsMobile.Image = Properties.Resources.WindowsMobileImage();
			this.buttonWindowsMobile.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			resources.ApplyResources( this.buttonWindowsMobile, "buttonWindowsMobile" );
			this.buttonWindowsMobile.Name = "buttonWindowsMobile";
			this.SuperTooltip1.SetSuperTooltip( this.buttonWindowsMobile, new DevComponents.DotNetBar.SuperTooltipInfo( resources.GetString( "buttonWindowsMobile.SuperTooltip" ), resources.GetString( "buttonWindowsMobile.SuperTooltip1" ), resources.GetString( "buttonWindowsMobile.SuperTooltip2" ), null, null, ( ( DevComponents.DotNetBar.eTooltipColor )( resources.GetObject( "buttonWindowsMobile.SuperTooltip3" ) ) ) ) );
			this.buttonWindowsMobile.Click += new System.EventHandler( this.buttonWindowsMobile_Click );
			// 
			// buttoniPhone
			// 
			this.buttoniPhone.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttoniPhone.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttoniPhone.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttoniPhone.Image = Properties.Resources.IPhoneImage();
			this.buttoniPhone.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			resources.ApplyResources( this.buttoniPhone, "buttoniPhone" );
			this.buttoniPhone.Name = "buttoniPhone";
			this.SuperTooltip1.SetSuperTooltip( this.buttoniPhone, new DevComponents.DotNetBar.SuperTooltipInfo( resources.GetString( "buttoniPhone.SuperTooltip" ), resources.GetString( "buttoniPhone.SuperTooltip1" ), resources.GetString( "buttoniPhone.SuperTooltip2" ), null, null, ( ( DevComponents.DotNetBar.eTooltipColor )( resources.GetObject( "buttoniPhone.SuperTooltip3" ) ) ) ) );
			this.buttoniPhone.Click += new System.EventHandler( this.buttoniPhone_Click );
			// 
			// buttonBlackBerry
			// 
			this.buttonBlackBerry.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonBlackBerry.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonBlackBerry.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonBlackBerry.Image = Properties.Resources.BlackBerryImage();
			this.buttonBlackBerry.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			resources.ApplyResources( this.buttonBlackBerry, "buttonBlackBerry" );
			this.buttonBlackBerry.Name = "buttonBlackBerry";
			this.SuperTooltip1.SetSuperTooltip( this.buttonBlackBerry, new DevComponents.DotNetBar.SuperTooltipInfo( resources.GetString( "buttonBlackBerry.SuperTooltip" ), resources.GetString( "buttonBlackBerry.SuperTooltip1" ), resources.GetString( "buttonBlackBerry.SuperTooltip2" ), null, null, ( ( DevComponents.DotNetBar.eTooltipColor )( resources.GetObject( "buttonBlackBerry.SuperTooltip3" ) ) ) ) );
			this.buttonBlackBerry.Click += new System.EventHandler( this.buttonBlackBerry_Click );
			// 
			// buttonAnotherComputer
			// 
			this.buttonAnotherComputer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonAnotherComputer.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonAnotherComputer.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonAnotherComputer.Image = Properties.Resources.AnotherComputerImage();
			this.buttonAnotherComputer.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			resources.ApplyResources( this.buttonAnotherComputer, "buttonAnotherComputer" );
			this.buttonAnotherComputer.Name = "buttonAnotherComputer";
			this.SuperTooltip1.SetSuperTooltip( this.buttonAnotherComputer, new DevComponents.DotNetBar.SuperTooltipInfo( resources.GetString( "buttonAnotherComputer.SuperTooltip" ), resources.GetString( "buttonAnotherComputer.SuperTooltip1" ), resources.GetString( "buttonAnotherComputer.SuperTooltip2" ), null, null, ( ( DevComponents.DotNetBar.eTooltipColor )( resources.GetObject( "buttonAnotherComputer.SuperTooltip3" ) ) ) ) );
			this.buttonAnotherComputer.Click += new System.EventHandler( this.buttonAnotherComputer_Click );
			// 
			// buttonRemoteLocation
			// 
			this.buttonRemoteLocation.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonRemoteLocation.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonRemoteLocation.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonRemoteLocation.Image = Properties.Resources.RemoteLocationImage();
			this.buttonRemoteLocation.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			resources.ApplyResources( this.buttonRemoteLocation, "buttonRemoteLocation" );
			this.buttonRemoteLocation.Name = "buttonRemoteLocation";
			this.SuperTooltip1.SetSuperTooltip( this.buttonRemoteLocation, new DevComponents.DotNetBar.SuperTooltipInfo( resources.GetString( "buttonRemoteLocation.SuperTooltip" ), resources.GetString( "buttonRemoteLocation.SuperTooltip1" ), resources.GetString( "buttonRemoteLocation.SuperTooltip2" ), null, null, ( ( DevComponents.DotNetBar.eTooltipColor )( resources.GetObject( "buttonRemoteLocation.SuperTooltip3" ) ) ) ) );
			this.buttonRemoteLocation.Click += new System.EventHandler( this.buttonRemoteLocation_Click );
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			resources.ApplyResources( this.buttonCancel, "buttonCancel" );
			this.buttonCancel.Name = "buttonCancel";
			// 
			// SuperTooltip1
			// 
			this.SuperTooltip1.LicenseKey = "YOUR-DOTNETBAR-LICENSE-KEY";
			// 
			// buttonAndroid
			// 
			this.buttonAndroid.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonAndroid.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonAndroid.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonAndroid.Image = Properties.Resources.AndroidImage();
			this.buttonAndroid.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			resources.ApplyResources( this.buttonAndroid, "buttonAndroid" );
			this.buttonAndroid.Name = "buttonAndroid";
			this.SuperTooltip1.SetSuperTooltip( this.buttonAndroid, new DevComponents.DotNetBar.SuperTooltipInfo( resources.GetString( "buttonAndroid.SuperTooltip" ), resources.GetString( "buttonAndroid.SuperTooltip1" ), resources.GetString( "buttonAndroid.SuperTooltip2" ), null, null, ( ( DevComponents.DotNetBar.eTooltipColor )( resources.GetObject( "buttonAndroid.SuperTooltip3" ) ) ) ) );
			this.buttonAndroid.Click += new System.EventHandler( this.buttonAndroid_Click );
			// 
			// buttonAndroidWireless
			// 
			this.buttonAndroidWireless.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonAndroidWireless.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.buttonAndroidWireless.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonAndroidWireless.Image = Properties.Resources.AndroidImage();
			this.buttonAndroidWireless.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
			resources.ApplyResources( this.buttonAndroidWireless, "buttonAndroidWireless" );
			this.buttonAndroidWireless.Name = "buttonAndroidWireless";
			this.SuperTooltip1.SetSuperTooltip( this.buttonAndroidWireless, new DevComponents.DotNetBar.SuperTooltipInfo( resources.GetString( "buttonAndroidWireless.SuperTooltip" ), resources.GetString( "buttonAndroidWireless.SuperTooltip1" ), resources.GetString( "buttonAndroidWireless.SuperTooltip2" ), null, null, ( ( DevComponents.DotNetBar.eTooltipColor )( resources.GetObject( "buttonAndroidWireless.SuperTooltip3" ) ) ) ) );
			this.buttonAndroidWireless.Click += new System.EventHandler( this.buttonAndroidWireless_Click );
			// 
			// $this
			// 
			resources.ApplyResources( this, "$this" );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add( this.buttonAndroidWireless );
			this.Controls.Add( this.buttonAndroid );
			this.Controls.Add( this.buttonCancel );
			this.Controls.Add( this.buttonRemoteLocation );
			this.Controls.Add( this.buttonAnotherComputer );
			this.Controls.Add( this.buttonBlackBerry );
			this.Controls.Add( this.buttoniPhone );
			this.Controls.Add( this.buttonWindowsMobile );
			this.Controls.Add( this.labelAndroid );
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChooseDeviceTypeDialog";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Load += new System.EventHandler( this.ChooseNewDeviceTooltip );
			this.ResumeLayout( false );
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.LabelX labelAndroid;
		private DevComponents.DotNetBar.ButtonX buttonWindowsMobile;
		private DevComponents.DotNetBar.ButtonX buttoniPhone;
		private DevComponents.DotNetBar.ButtonX buttonBlackBerry;
		private DevComponents.DotNetBar.ButtonX buttonAnotherComputer;
		private DevComponents.DotNetBar.ButtonX buttonRemoteLocation;
		private DevComponents.DotNetBar.ButtonX buttonCancel;
		/// <summary>
		/// Holds the tooltip attached to each device button, and is enabled or disabled as a whole
		/// when the form loads.
		/// </summary>
		private DevComponents.DotNetBar.SuperTooltip SuperTooltip1;
		private DevComponents.DotNetBar.ButtonX buttonAndroid;
		private DevComponents.DotNetBar.ButtonX buttonAndroidWireless;

		/// <summary>
		/// The device type chosen by the user.
		/// </summary>
		private DeviceType selectedDeviceType;
	}
}
