/*
 * Shows the license state held by a Configuration and lets the user import a license file. On
 * load, the paid or free state decides which controls are active: a paid license locks the import
 * controls until the Ok button's warning is confirmed, while the free state hides that button and
 * leaves import open. Browse stores the chosen path, and Import copies that file next to the
 * executable, then asks the configuration to validate it.
 */
using BrariVio.Properties;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;

namespace BrariVio
{
	public partial class LicenseInfoDlg : Form
	{
		/// <summary>
		/// Set by the constructor and read by every handler, so the dialog needs a non-null
		/// configuration.
		/// </summary>
		private Configuration m_licConfig = null;
		/// <summary>
		/// Filled only by Browse; Import reads this path rather than the text box.
		/// </summary>
		private string m_copyFileName = "";

		public LicenseInfoDlg( Configuration licConfig )
		{
			InitializeComponent();
			this.m_licConfig = licConfig;
		}

		private void LicenseInfoDlg_Load( object sender , EventArgs e )
		{
			if ( m_licConfig.IsProVersion )
			{
				this.label9.Text = "Paid";
				this.label14.Text = this.m_licConfig.SerialNumber;
				this.btnOk.Visible = true;
				this.btnOk.Enabled = true;
				this.DisableLicFileLoading();
			}
			else
			{
				this.label9.Text = "Free";
				this.btnOk.Visible = false;
				this.btnOk.Enabled = false;
			}

			// displaying hardware id
			this.textBox3.Text = m_licConfig.GenerateHardwareID();
			AddConfiguration();
		}

		private void AddConfiguration()
		{
			string strStatus = "";

			// Is pro
			if ( m_licConfig.IsProVersion )
				strStatus = "Fully Featured - Product is valid.";
			else
				strStatus = "Limited function version";
			lvConfig.Items.Add( new ListViewItem( new string[] { "Proiduct Capability :" , strStatus } ) );

			// Add ap Limit
			if ( m_licConfig.APLimit >= 9999 )
				strStatus = "Unlimited";
			else
				strStatus = m_licConfig.APLimit.ToString();
			// A limit of 9999 or more reads as Unlimited, while a limit of 25 shows as 25.
			lvConfig.Items.Add( new ListViewItem( new string[] { "Maximum Number of AP :" , strStatus } ) );

			// Is SiteSurvey
			if ( this.m_licConfig.IsSiteSurveyEnabled )
			{
				strStatus = "Enabled";
				// The site survey row appears only when enabled, so the list otherwise has two
				// rows.
				lvConfig.Items.Add( new ListViewItem( new string[] { "Site Survey Integration :" , strStatus } ) );
			}
		}

		private void DisableLicFileLoading()
		{
			textBox2.Enabled = false;
			button1.Enabled = false;
			tnImportLicFile.Enabled = false;
		}

		private void EnableLicFileLoading()
		{
			textBox2.Enabled = true;
			button1.Enabled = true;
			tnImportLicFile.Enabled = true;
		}

		/// <summary>
		/// Import license file
		/// </summary>
		private void tnImportLicFile_Click( object sender , EventArgs e )
		{
			// Stays false if any step throws, so a failed copy shows the error box and then the
			// failure message.
			bool b = false;

			try
			{
				// copy file to private folder
				string strFileName = Path.GetFileName( m_copyFileName );	// new license file name
				string strSourceFileName = Path.GetDirectoryName( m_copyFileName );	// source dir
				string strDestDir = Path.GetDirectoryName( Application.ExecutablePath );
				string strSourceFile = Path.Combine( strSourceFileName , strFileName );
				// The copy always takes the configuration's own license file name and overwrites
				// any existing file, whatever the source was called.
				string strDestFile = Path.Combine( strDestDir , m_licConfig.strLicFileName );
				File.Copy( strSourceFile , strDestFile , true );

				b = m_licConfig.ValidateLicenseFile();
			}
			catch ( Exception ex )
			{
				System.Console.WriteLine( ex.Message );	// just to suppress warning
				MessageBox.Show( "Error during license import." , "Error" , MessageBoxButtons.OK , MessageBoxIcon.Stop );
			}

			if ( b )
			{
				MessageBox.Show( "License imported successfully." , "BrariVio Frree" );
				// Setting DialogResult closes the modal dialog with OK.
				this.DialogResult = DialogResult.OK;

			}
			else
				MessageBox.Show( "License file couldn't be imported." , "BrariVio Free" );
		}

		private void bntBrowseFile_Click( object sender , EventArgs e )
		{
			OpenFileDialog opDlg = new OpenFileDialog();
			opDlg.Filter = "All license files (*.lic)|*.lic";

			if ( opDlg.ShowDialog( this ) != DialogResult.OK )
				return;

			m_copyFileName = opDlg.FileName;

			textBox2.Text = opDlg.FileName;
		}

		private void btnOk_Click( object sender , EventArgs e )
		{
			// The import controls are disabled only for a paid license, so this asks before
			// reopening them; otherwise the click does nothing.
			if ( !textBox2.Enabled )
			{
				DialogResult rs = MessageBox.Show( "If license file\'s imported, current license will be overwritten!" , "Warning" , MessageBoxButtons.OKCancel );
				if ( rs == DialogResult.OK )
					EnableLicFileLoading();
			}
		}
	}
}
