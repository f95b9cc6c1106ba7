using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Net;
using System.Resources;
using System.Windows.Forms;
using System.Xml;

namespace GARRETRA.FM.Common
{
	/// <summary>
	/// The logon dialog: pick an environment (or type a service registry URL), give user id and
	/// password; OK logs on through the provider and closes only when the server accepts.
	/// Environments come from the configuration file: each setting "Environment.&lt;name&gt;" holds
	/// "soapURL" or "soapURL|restURL"; the setting "PlanningServerURL" names a server whose own
	/// environments are added.
	/// </summary>
	public class LogonDlg : Form
	{
		public const string EnvironmentSettingPrefix = "Environment.";
		/// <summary>The setting naming a server whose environments are offered too.</summary>
		public const string EnvironmentServerSetting = "PlanningServerURL";

		private readonly CommonServerProvider m_Csp;
		private readonly ResourceManager m_Rm = new ResourceManager(typeof(Translate));

		private Label lblEnvironment;
		internal ComboBox cboEnvironment;
		private Label lblUserId;
		internal TextBox txtUserId;
		private Label lblPassword;
		internal TextBox txtPassword;
		internal Label lblMessage;
		private Button btnOK;
		private Button btnCancel;

		public LogonDlg(CommonServerProvider csp)
		{
			m_Csp = csp;
			InitializeComponent();
			foreach (serverDetails sd in getEnvironments())
			{
				cboEnvironment.Items.Add(sd);
			}
			if (cboEnvironment.Items.Count > 0)
			{
				cboEnvironment.SelectedIndex = 0;
			}
			if (!string.IsNullOrEmpty(Addin.LastGoodLogon))
			{
				cboEnvironment.Text = Addin.LastGoodLogon;
			}
		}

		private void InitializeComponent()
		{
			lblEnvironment = new Label();
			cboEnvironment = new ComboBox();
			lblUserId = new Label();
			txtUserId = new TextBox();
			lblPassword = new Label();
			txtPassword = new TextBox();
			lblMessage = new Label();
			btnOK = new Button();
			btnCancel = new Button();
			SuspendLayout();

			lblEnvironment.Text = m_Rm.GetString("Logon.Environment");
			lblEnvironment.SetBounds(12, 15, 100, 20);
			cboEnvironment.DropDownStyle = ComboBoxStyle.DropDown;
			cboEnvironment.SetBounds(118, 12, 250, 21);
			lblUserId.Text = m_Rm.GetString("Logon.UserId");
			lblUserId.SetBounds(12, 45, 100, 20);
			txtUserId.SetBounds(118, 42, 250, 20);
			lblPassword.Text = m_Rm.GetString("Logon.Password");
			lblPassword.SetBounds(12, 75, 100, 20);
			txtPassword.UseSystemPasswordChar = true;
			txtPassword.SetBounds(118, 72, 250, 20);
			lblMessage.SetBounds(12, 102, 356, 36);
			lblMessage.ForeColor = Color.DarkRed;
			btnOK.Text = m_Rm.GetString("Logon.OK");
			btnOK.SetBounds(212, 144, 75, 23);
			btnOK.Click += new EventHandler(btnOK_Click);
			btnCancel.Text = m_Rm.GetString("Logon.Cancel");
			btnCancel.SetBounds(293, 144, 75, 23);
			btnCancel.DialogResult = DialogResult.Cancel;

			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(380, 179);
			Controls.AddRange(new Control[] { lblEnvironment, cboEnvironment, lblUserId, txtUserId, lblPassword, txtPassword, lblMessage, btnOK, btnCancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterScreen;
			Text = m_Rm.GetString("Logon.Caption");
			ResumeLayout(false);
		}

		/// <summary>The environments named in the configuration file, sorted by name.</summary>
		internal static List<serverDetails> getEnvironments()
		{
			List<serverDetails> list = new List<serverDetails>();
			IDictionary settings = CommonGlobal.ConfigSettings == null ? null : CommonGlobal.ConfigSettings.Settings;
			if (settings == null)
			{
				return list;
			}
			foreach (DictionaryEntry e in settings)
			{
				string key = e.Key as string;
				string value = e.Value as string;
				if (key == null || value == null || !key.StartsWith(EnvironmentSettingPrefix, StringComparison.OrdinalIgnoreCase))
				{
					continue;
				}
				try
				{
					list.Add(new serverDetails(key.Substring(EnvironmentSettingPrefix.Length), parseURLs(value)));
				}
				catch (Exception ex)
				{
					CommonGlobal.TraceException(ex, "LogonDlg: bad environment setting " + key, CommonGlobal.DebugMessageLevel.Error);
				}
			}
			string server = CommonGlobal.ConfigSettings[EnvironmentServerSetting];
			if (server.Length > 0)
			{
				addServerEnvironments(list, server);
			}
			list.Sort(delegate(serverDetails a, serverDetails b) { return string.Compare(a.Environment, b.Environment, StringComparison.OrdinalIgnoreCase); });
			return list;
		}

		/// <summary>
		/// The environments a server offers: GET &lt;server&gt;/environments answers
		/// &lt;environments&gt;&lt;environment name="" soapURL="" restURL=""/&gt;...&lt;/environments&gt;.
		/// </summary>
		private static void addServerEnvironments(List<serverDetails> list, string server)
		{
			try
			{
				XmlDocument doc = new XmlDocument();
				using (WebClient client = new WebClient())
				{
					doc.LoadXml(client.DownloadString(server.TrimEnd('/') + "/environments"));
				}
				foreach (XmlElement e in doc.DocumentElement.SelectNodes("environment"))
				{
					list.Add(new serverDetails(e.GetAttribute("name"), new ServiceURLInformation(e.GetAttribute("soapURL"), e.GetAttribute("restURL"))));
				}
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "LogonDlg: environments of " + server, CommonGlobal.DebugMessageLevel.Error);
			}
		}

		/// <summary>"soapURL|restURL" or just "soapURL" (then the REST URL is the same).</summary>
		internal static ServiceURLInformation parseURLs(string value)
		{
			string[] parts = value.Split('|');
			string soap = parts[0].Trim();
			string rest = parts.Length > 1 ? parts[1].Trim() : soap;
			return new ServiceURLInformation(soap, rest);
		}

		/// <summary>
		/// Fills in the dialog; with noPrompt it logs on at once and shows nothing (a refused logon
		/// throws with the message the dialog would show), otherwise it shows the dialog with the
		/// message. True when the logon succeeded.
		/// </summary>
		public bool retrieveLogonInformation(bool noPrompt, string environment, string logonMsg, int environmentIndex, bool environmentLocked, string userid, string password)
		{
			if (environmentIndex >= 0 && environmentIndex < cboEnvironment.Items.Count)
			{
				cboEnvironment.SelectedIndex = environmentIndex;
			}
			if (!string.IsNullOrEmpty(environment))
			{
				cboEnvironment.Text = environment;
			}
			cboEnvironment.Enabled = !environmentLocked;
			txtUserId.Text = userid ?? string.Empty;
			txtPassword.Text = password ?? string.Empty;
			lblMessage.Text = logonMsg ?? string.Empty;
			if (noPrompt && !tryLogon())
			{
				throw new InvalidOperationException(lblMessage.Text);
			}
			return noPrompt || ShowDialog() == DialogResult.OK;
		}

		/// <summary>
		/// Logs on with what the dialog holds; a failure is shown in the message line.
		/// </summary>
		private bool tryLogon()
		{
			string environment = cboEnvironment.Text.Trim();
			ServiceURLInformation sui = null;
			foreach (object item in cboEnvironment.Items)
			{
				serverDetails sd = (serverDetails)item;
				if (string.Compare(sd.Environment, environment, StringComparison.OrdinalIgnoreCase) == 0)
				{
					sui = sd.ServiceURLs;
					break;
				}
			}
			if (sui == null && environment.IndexOf(Constants.Server_URL_FirstSeparator) > 0)
			{
				sui = parseURLs(environment);
			}
			if (sui == null)
			{
				lblMessage.Text = m_Rm.GetString("Logon.Error.NoEnvironment");
				return false;
			}
			try
			{
				if (m_Csp.authenticate(environment, sui, txtUserId.Text, txtPassword.Text))
				{
					return true;
				}
				lblMessage.Text = m_Rm.GetString("Logon.Error.Rejected");
			}
			catch (Exception ex)
			{
				CommonGlobal.TraceException(ex, "LogonDlg: logon", CommonGlobal.DebugMessageLevel.Error);
				lblMessage.Text = string.Format(m_Rm.GetString("Logon.Error.Failed"), ex.Message);
			}
			return false;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			if (tryLogon())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}
	}
}
