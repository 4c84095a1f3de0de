using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using ADODB;
using evberia.ClientManager.LicenseManager;
using evberia.ClientManager.LicenseManager.Common;
using evberia.ClientManager.LicenseManager.Controls;
using evberia.ClientManager.LicenseManager.TerminalServiceClient;
using evberia.ClientManager.TerminalService.Adapters;
using evberia.ClientManager.TerminalServiceClient;
using evberia.shared.AutoSetup.Common;
using ProfileLibraryNet;
using Xunit;

namespace Tests
{
    /// <summary>The TerminalService stand-in in the served site: its URL, its store, its License Manager client.</summary>
    public class TerminalServiceStandIn
    {
        readonly ServerFixture site;

        public TerminalServiceStandIn(ServerFixture site)
        {
            this.site = site;
            File.Delete(Path.Combine(site.SiteFolder, "App_Data", "TerminalService", "terminals.xml"));
        }

        public int Port
        {
            get { return site.Port; }
        }

        public string Url
        {
            get { return site.Url + "TerminalServiceNet/TerminalServiceNet.asmx"; }
        }

        /// <summary>The License Manager's proxy, signed in as the user of the stand-in's settings.</summary>
        public TerminalService Client()
        {
            return new TerminalService { Url = Url, AuthenticationHeaderValue = new AuthenticationHeader { User = "demo", Password = "demo" } };
        }

        public void Register(string terminalID)
        {
            Recordset rs = new Recordset();
            rs.Fields.Append("location_name", DataTypeEnum.adWChar, 200, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Open(Missing.Value, Missing.Value, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockBatchOptimistic, 0);
            rs.AddNew(new[] { "location_name" }, new object[] { "Hall" });
            int errCode;
            Assert.True(Client().RegisterTerminal("1", terminalID, RecordsetSOAPAdapter.GetXmlString(rs), out errCode).Success);
            Assert.Equal(0, errCode);
        }

        public List<string> Terminals()
        {
            string xml;
            Assert.True(Client().GetTerminalList(1, out xml).Success);
            List<string> ids = new List<string>();
            for (Recordset rs = RecordsetSOAPAdapter.GetRecordset(xml); !rs.EOF; rs.MoveNext())
                ids.Add((string)rs.Fields["terminal_id"].Value);
            return ids;
        }
    }

    // License Manager, terminal service client, against the TerminalService stand-in
    [Collection("Server")]
    public class LicenseManagerTests : IDisposable
    {
        static readonly string Folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "evberia AG", "evberia client service");
        static readonly string ProfileFile = Path.Combine(Folder, "TerminalProfile.xml");
        static readonly string LicenseFile = Path.Combine(Folder, "License.lic");
        readonly TerminalServiceStandIn server;

        public LicenseManagerTests(ServerFixture site)
        {
            server = new TerminalServiceStandIn(site);
            Dispose();
        }

        public void Dispose()
        {
            if (Directory.Exists(Folder))
                foreach (string file in Directory.GetFiles(Folder).Where(f => f == ProfileFile || f == LicenseFile || Path.GetFileName(f).StartsWith("autoreg-")))
                    File.Delete(file);
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
        }

        // ---- driving the wizard as a user does ----

        /// <summary>Runs action while every message box (and other dialog) that opens is answered; returns their texts.</summary>
        static List<string> Answering(Action action, DialogResult answer = DialogResult.OK)
        {
            List<string> seen = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && !(f is FrmLicenseManager)).ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    seen.Add(text != null ? (string)text.GetValue(f) : f.Text);
                    f.DialogResult = answer;
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return seen;
        }

        static T Find<T>(Control form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        static List<string> Click(Form form, string button, DialogResult answer = DialogResult.OK)
        {
            return Answering(() => Find<Button>(form, button).PerformClick(), answer);
        }

        static void WaitFor(Func<bool> condition)
        {
            for (Stopwatch watch = Stopwatch.StartNew(); !condition(); Thread.Sleep(20))
            {
                Assert.True(watch.ElapsedMilliseconds < 30000, "timed out");
                Application.DoEvents();
            }
        }

        static object Member(object o, string name)
        {
            BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance;
            FieldInfo field = o.GetType().GetField(name, flags);
            return field != null ? field.GetValue(o) : o.GetType().GetProperty(name, flags).GetValue(o, null);
        }

        static IWizardPanel Page(FrmLicenseManager form)
        {
            return (IWizardPanel)Member(form, "m_CurrentPanel");
        }

        /// <summary>A shown wizard on a profile that points at the stand-in.</summary>
        FrmLicenseManager Wizard(TerminalProfile profile = null)
        {
            if (profile == null)
            {
                profile = new TerminalProfileClass();
                profile.TerminalServer.Url = "127.0.0.1";
                profile.TerminalServer.Port = (short)server.Port;
                profile.TerminalServer.CallPath = "\\TerminalServiceNet\\TerminalServiceNet.asmx";
            }
            FrmLicenseManager form = new FrmLicenseManager(new LicenseManager(), profile);
            form.Show();
            return form;
        }

        /// <summary>The state the authentication page leaves: the client at the server, signed in.</summary>
        static void SignIn(FrmLicenseManager form)
        {
            TerminalService client = (TerminalService)Member(form, "Client");
            client.Url = ((TerminalProfile)Member(form, "Profile")).TerminalServer.Host;
            client.AuthenticationHeaderValue = new AuthenticationHeader { User = "demo", Password = "demo" };
        }

        /// <summary>Puts page on the wizard as its Next button would.</summary>
        static void Show(FrmLicenseManager form, IWizardPanel page)
        {
            form.GetType().GetField("m_CurrentPanel", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, page);
            form.GetType().GetMethod("SetActivePanel", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
        }

        // ---- the jobs ----

        [Fact]
        public void TheAccessorLoadsThePluginAndShowsItsWizard()
        {
            ILicenseManager lm = LicenseManagerAccessor.GetLicenseManager();
            Assert.Equal("evberia.ClientManager.LicenseManager.LicenseManager", lm.GetType().FullName);
            Assert.False(lm.IsConnected());
            Type page = null;
            System.Windows.Forms.Timer cancel = new System.Windows.Forms.Timer { Interval = 100 };
            cancel.Tick += delegate
            {
                FrmLicenseManager form = Application.OpenForms.OfType<FrmLicenseManager>().FirstOrDefault();
                if (form != null && page == null)
                {
                    page = Page(form).GetType();
                    Find<Button>(form, "m_BtnCancel").PerformClick();
                }
            };
            cancel.Start();
            List<string> asked = Answering(() => lm.ShowLMConfig(null));
            cancel.Dispose();
            Assert.Equal(typeof(ConnectPanel), page);
            Assert.Equal(new[] { "Are you sure you want to exit without saving?" }, asked);
            Assert.False(File.Exists(ProfileFile));
        }

        [Fact]
        public void TheConnectWizardSignsInAndStopsAtTheEmptyLicenceList()
        {
            TerminalProfile profile = new TerminalProfileClass();
            using (FrmLicenseManager form = Wizard(profile))
            {
                Find<RadioButton>(form, "m_ConnectToCustomerServer").PerformClick();
                // a mistyped address: the check page says so, and Back leads to the address again
                Find<TextBox>(form, "m_TxtServerAddress").Text = "my server";
                Find<TextBox>(form, "m_TxtServerPort").Text = server.Port.ToString();
                Assert.Empty(Click(form, "m_BtnNext"));
                WaitFor(() => Find<Button>(form, "btnCheckConnection").Enabled);
                Assert.Equal(new[] { "Invalid URI: The hostname could not be parsed." }, Find<ListBox>(form, "m_ListConnectLog").Items.Cast<string>());
                Assert.Empty(Click(form, "m_BtnBack"));
                Find<TextBox>(form, "m_TxtServerAddress").Text = "127.0.0.1";
                Assert.Empty(Click(form, "m_BtnNext"));
                Assert.IsType<CheckConnectionPanel>(Page(form));
                Assert.Equal(server.Url, profile.TerminalServer.Host);
                WaitFor(() => Find<Button>(form, "m_BtnNext").Enabled);
                Assert.Contains("Connection has been established successfully (Code: 200 OK)", Find<ListBox>(form, "m_ListConnectLog").Items.Cast<string>());

                Assert.Empty(Click(form, "m_BtnNext"));
                Assert.IsType<AuthenticationPanel>(Page(form));
                Assert.False(Find<CheckBox>(form, "m_ChkCreateAccount").Visible);
                Find<TextBox>(form, "m_TxtUserID").Text = "demo";
                Find<TextBox>(form, "m_TxtPassword").Text = "wrong";
                Assert.Equal(new[] { "Invalid user name or password by login to license server" }, Click(form, "m_BtnNext"));
                Assert.IsType<AuthenticationPanel>(Page(form));

                Find<TextBox>(form, "m_TxtPassword").Text = "demo";
                Assert.Empty(Click(form, "m_BtnNext"));
                Assert.IsType<LicenseListPanel>(Page(form));
                Assert.Equal("demo", profile.TerminalServer.User);
                Assert.Equal("Demo customer", Find<ComboBox>(form, "m_CmbCustomers").Text);
                Assert.Equal(0, Find<DataGridView>(form, "m_GridLicenses").Rows.Count);
                Assert.Equal(new[] { "You don't have licenses" }, Click(form, "m_BtnNext"));
                Assert.IsType<LicenseListPanel>(Page(form));
            }
            Assert.False(File.Exists(LicenseFile));
        }

        [Fact]
        public void RegisterPlayerReachesTheServerAndDeletesOnlyTheTerminalItRegistered()
        {
            server.Register("client1-4");
            using (FrmLicenseManager form = Wizard())
            {
                SignIn(form);
                // what the licence list hands on: the customer and the licence chosen
                SelectPlayerPanel select = new SelectPlayerPanel();
                select.Init(null, form);
                List<string> shown = Answering(() => select.SetParam(new object[] { 1, "LIC-1" }));
                Assert.StartsWith("Can't load terrminal list from server", shown.Single());   // the server finds no such licence
                Show(form, select);
                Assert.True(Find<CheckBox>(form, "m_ChkCreateNewTerminal").Checked);
                Assert.Empty(Click(form, "m_BtnNext"));
                Assert.IsType<RegisterPlayerPanel>(Page(form));
                Assert.Equal("client1-5", Find<TextBox>(form, "m_TxtTerminalID").Text);

                Assert.Equal(new[] { "Location can't be empty" }, Click(form, "m_BtnNext"));
                Find<TextBox>(form, "m_TxtLocation").Text = "Entrance";
                ComboBox country = Find<ComboBox>(form, "m_CmbCountry");
                country.SelectedIndex = country.Items.IndexOf("Germany");
                Assert.Equal(new[] { "Unknown license key LIC-1" }, Click(form, "m_BtnNext"));
                Assert.Equal(new[] { "client1-4" }, server.Terminals());

                Find<TextBox>(form, "m_TxtTerminalID").Text = "client1-4";
                Assert.Equal(new[] { "Terminal with ID client1-4 does already exists" }, Click(form, "m_BtnNext"));
                Assert.Equal(new[] { "client1-4" }, server.Terminals());
                Assert.IsType<RegisterPlayerPanel>(Page(form));
            }
            Assert.False(File.Exists(LicenseFile));
        }

        [Fact]
        public void TheDisconnectWizardIsRefusedForTheSavedLicence()
        {
            server.Register("client1-9");
            Recordset rs = new Recordset();
            foreach (string name in new[] { "license_key", "installation_key", "terminal_id" })
                rs.Fields.Append(name, DataTypeEnum.adWChar, 50, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Fields.Append("expire_date", DataTypeEnum.adDBTimeStamp, 8, FieldAttributeEnum.adFldUpdatable, Missing.Value);
            rs.Open(Missing.Value, Missing.Value, CursorTypeEnum.adOpenForwardOnly, LockTypeEnum.adLockBatchOptimistic, 0);
            rs.AddNew(new[] { "license_key", "installation_key", "terminal_id" }, new object[] { "LIC-9", "IK-9", "client1-9" });
            Directory.CreateDirectory(Folder);
            LicenseRecord record = new LicenseRecordClass();
            record.Attach(rs);
            record.Save(LicenseFile, "evberia");

            Assert.True(new LicenseManager().IsConnected());
            using (FrmLicenseManager form = Wizard())
            {
                Assert.IsType<DisconnectPanel>(Page(form));
                Assert.Equal("client1-9", Find<Label>(form, "m_LblTerminaID").Text);
                Assert.Equal("-", Find<Label>(form, "m_LblExpirationDate").Text);
                Assert.False(Find<Button>(form, "m_BtnNext").Enabled);
                Find<CheckBox>(form, "m_ChkDisconnect").Checked = true;
                Assert.Empty(Click(form, "m_BtnNext"));
                Assert.IsType<CheckConnectionPanel>(Page(form));
                WaitFor(() => Find<ListBox>(form, "m_ListConnectLog").Items.Count == 3);
                Assert.Empty(Click(form, "m_BtnNext"));
                Assert.IsType<AuthenticationPanel>(Page(form));
                Assert.Equal("Finish", Find<Button>(form, "m_BtnNext").Text);
                Find<TextBox>(form, "m_TxtUserID").Text = "demo";
                Find<TextBox>(form, "m_TxtPassword").Text = "demo";
                Assert.Equal(new[] { "Unknown license key LIC-9" }, Click(form, "m_BtnNext"));
                Assert.IsType<AuthenticationPanel>(Page(form));
            }
            Assert.True(File.Exists(LicenseFile));
            Assert.Contains("client1-9", server.Terminals());
        }

        [Fact]
        public void CreatingAnAccountIsRefusedAndThePageSaysSo()
        {
            using (FrmLicenseManager form = Wizard())
            {
                SignIn(form);
                RegistrationPanel page = new RegistrationPanel();
                page.Init(null, form);
                page.SetParam(null);
                Show(form, page);
                Assert.False(Find<Button>(form, "m_BtnNext").Enabled);
                LinkLabel privacy = Find<LinkLabel>(form, "m_BtnPrivacyPolicy");
                MethodInfo linkClicked = typeof(LinkLabel).GetMethod("OnLinkClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.Equal(new[] { "Privacy policy" }, Answering(() => linkClicked.Invoke(privacy, new object[] { new LinkLabelLinkClickedEventArgs(privacy.Links[0]) })));
                foreach (string[] field in new[] { new[] { "m_TxtFirstName", "Ada" }, new[] { "m_TxtLastName", "Lovelace" }, new[] { "m_TxtCompany", "Engines" },
                    new[] { "m_TxtStreet", "1 Main St" }, new[] { "m_TxtCity", "London" }, new[] { "m_TxtPostalCode", "N1" },
                    new[] { "m_TxtPhone", "123" }, new[] { "m_TxtEmail", "ada@example.org" } })
                    Find<TextBox>(form, field[0]).Text = field[1];
                ComboBox country = Find<ComboBox>(form, "m_CmbCountry");
                country.SelectedIndex = country.Items.IndexOf("United States");
                Find<CheckBox>(form, "m_ChkAcceptLicense").Checked = true;
                Assert.True(Find<Button>(form, "m_BtnNext").Enabled);
                Assert.Equal(new[] { "State (Region) can't be emty" }, Click(form, "m_BtnNext"));
                Find<TextBox>(form, "m_TxtState").Text = "NY";
                Assert.Equal(new[] { "This server registers no customers and issues no trial licences." }, Click(form, "m_BtnNext"));
                Assert.IsType<RegistrationPanel>(Page(form));
            }
        }

        static string WriteIni(string text)
        {
            string ini = Path.Combine(Path.GetTempPath(), "setup-" + Guid.NewGuid().ToString("N") + ".ini");
            File.WriteAllText(ini, text);
            return ini;
        }

        static string Log()
        {
            return string.Concat(Directory.GetFiles(Folder, "autoreg-*.log").Select(File.ReadAllText));
        }

        [Fact]
        public async Task AutomaticSetupRegistersUpToTheRefusedLicenceAndRollsBack()
        {
            server.Register("shop-7");
            string ini = WriteIni("[Server]\nServerAddress = 127.0.0.1\nServerPort=" + server.Port + "\n[Authentication]\nUser=demo\nPassword=\"demo\"\n" +
                "[Registration]\nTerminalIDPrefix=shop\n[Address]\nLocation=Entrance hall\n");
            ILicenseManager lm = new LicenseManager();
            Assert.False(lm.PerformAutoSetup(new AutoSetupConfig { SetupProfilePath = ini }));
            string log = Log();
            Assert.Contains("Notice: Terminal shop-8 has been registered successfully", log);
            Assert.Contains("Exception: License list is empty", log);
            Assert.Contains("Notice: Delete terminal shop-8 from the server", log);
            Assert.Equal(new[] { "shop-7" }, server.Terminals());
            Assert.False(File.Exists(LicenseFile));
            Assert.False(File.Exists(ProfileFile));

            File.WriteAllText(ini, "[Server]\nServerPort=80\n");
            Assert.False(lm.PerformAutoSetup(new AutoSetupConfig { SetupProfilePath = ini }));
            Assert.Contains("Invalid syntax in " + ini + "\r\nException: ServerAddress can't be empty", Log());

            // a server on port 443 is asked over https: through a proxy, the proxy sees CONNECT and not the login
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            File.WriteAllText(ini, "[Server]\nServerAddress=license.test\nServerPort=443\n[Proxy]\nProxyServer=127.0.0.1\nProxyPort=" +
                ((IPEndPoint)proxy.LocalEndpoint).Port + "\n[Authentication]\nUser=demo\nPassword=demo\n[Address]\nLocation=Hall\n");
            Task<string> request = Task.Run(() => { using (TcpClient c = proxy.AcceptTcpClient()) return new StreamReader(c.GetStream()).ReadLine(); });
            Assert.False(lm.PerformAutoSetup(new AutoSetupConfig { SetupProfilePath = ini }));
            Assert.Equal("CONNECT license.test:443 HTTP/1.1", await request);
            proxy.Stop();
            File.Delete(ini);
        }

        [Fact]
        public void HostSettingsAreSavedInTheProfileAndReadBack()
        {
            ILicenseManager lm = new LicenseManager();
            lm.SetHotkeys((long)(Keys.Control | Keys.Shift | Keys.P), (long)(Keys.Alt | Keys.S));
            lm.EnableMaintenanceScreen = true;
            lm.MaintenanceScreenPassword = "secret";
            lm.SetScreenshotSettings(true, 15, "player.exe");

            ILicenseManager again = new LicenseManager();
            long start, stop;
            again.GetHotkeys(out start, out stop);
            Assert.Equal((long)(Keys.Control | Keys.Shift | Keys.P), start);
            Assert.Equal((long)(Keys.Alt | Keys.S), stop);
            Assert.True(again.EnableMaintenanceScreen);
            Assert.Equal("secret", again.MaintenanceScreenPassword);
            bool enabled;
            int period;
            string application;
            again.GetScreenshotSettings(out enabled, out period, out application);
            Assert.Equal(Tuple.Create(true, 15, "player.exe"), Tuple.Create(enabled, period, application));
            again.EnableMaintenanceScreen = false;
            Assert.False(new LicenseManager().EnableMaintenanceScreen);
        }

        [Fact]
        public void TheClientServiceClientCallsTheServer()
        {
            server.Register("client1-3");
            TerminalServiceNetClient client = new TerminalServiceNetClient { URL = "127.0.0.1", Port = (short)server.Port,
                CallPath = "\\TerminalServiceNet\\TerminalServiceNet.asmx", User = "demo", Password = "demo" };
            COMException refused = Assert.Throws<COMException>(() => client.GetLicense("IK-3"));
            Assert.Equal("No licence is registered for installation key IK-3.", refused.Message);
            Assert.Equal(unchecked((int)0x800117E8), refused.ErrorCode);

            client.SetRuntimeError("client1-3", 7);
            string serverTime;
            Recordset store = client.CallService("client1-3", "10.0.0.5", 1, 0, 2, new short[] { 3, 4 }, null, out serverTime);
            DateTime time = DateTime.ParseExact(serverTime, "dd-MM-yyyy-HH-mm-ss-ff", null);
            Assert.True(Math.Abs((DateTime.Now - time).TotalMinutes) < 1);
            Assert.Equal("10.0.0.5", store.Fields["ip_address"].Value);
            Assert.Equal("3,4", store.Fields["disk_state"].Value);
            Assert.Equal(7, store.Fields["runtime_error"].Value);

            Assert.Equal("Unknown terminal client1-0.", Assert.Throws<COMException>(() => client.SetRuntimeError("client1-0", 1)).Message);
            client.Password = "wrong";
            Assert.Throws<COMException>(() => client.CallService("client1-3", "", 0, 0, 0, new short[0], null, out serverTime));
        }
    }
}
