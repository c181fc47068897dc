/*
 * Builds a dialog that generates a root CA and signed server and client certificates by writing
 * OpenSSL config files and a batch script into a folder the user picks, then running that script.
 * The OK handler asks for the folder and calls GenCABatch. GenCABatch writes the config files and
 * the batch text, and each step depends on the check boxes. The script then runs hidden in that
 * folder and is deleted afterwards. Success is judged by whether the expected output files were
 * written after the script started. The check boxes and root-file text boxes decide which parts of
 * the form are enabled.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Diagnostics;

using SelbeVex;

namespace ObdaTia
{
    public class CreateCAForm : SelnoviaFormBase
    {
        /// <summary>
        /// Static, so every instance of this form shares one language, layout and resource node
        /// through the overridden properties below.
        /// </summary>
        protected static SelnoviaDataNode m_LanguageDataNode = null;
        protected static SelnoviaDataNode m_LayoutDataNode = null;
        protected static SelnoviaDataNode m_ResourceDataNode = null;

        /// <summary>
        /// Static default message texts; the constructor replaces them with looked-up text, so the
        /// replacement holds for all later instances too.
        /// </summary>
        private static string msgCASuccess = "Create CA successfully.";
        private static string msgCAFail = "Failed to create CA, please check the installation of OpenSSL";

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private Button button1;
        private Button button2;
        private TextBox txtRootPem;
        private CheckBox ckbNewRoot;
        private GroupBox groupBox1;
        private Button btnPem;
        private Button btnKey;
        private TextBox txtRootKey;
        private GroupBox groupBox2;
        private TextBox txtServer;
        private Label label3;
        private CheckBox ckbNewServer;
        private GroupBox groupBox3;
        private CheckBox ckbNewClient;
        private Label label4;
        private TextBox txtClient;
        private Panel panel1;

        public CreateCAForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();

            // Runs before the message lookups below, which read the static m_LanguageDataNode and
            // would fail if it were still null.
            this.LoadDataNode("CreateCAForm");

            msgCASuccess = m_LanguageDataNode["msgCASuccess"].GetString(msgCASuccess);
            msgCAFail = m_LanguageDataNode["msgCAFail"].GetString(msgCAFail);
        }

        public override SelnoviaDataNode LanguageDataNode
        {
            get
            {
                return m_LanguageDataNode;
            }
            set
            {
                m_LanguageDataNode = value;
            }
        }

        public override SelnoviaDataNode LayoutDataNode
        {
            get
            {
                return m_LayoutDataNode;
            }
            set
            {
                m_LayoutDataNode = value;
            }
        }

        public override SelnoviaDataNode ResourceDataNode
        {
            get
            {
                return m_ResourceDataNode;
            }
            set
            {
                m_ResourceDataNode = value;
            }
        }

        /// <summary>
        /// Wraps a value in double quotes for a batch command line. Embedded quotes are removed so
        /// the value cannot end the quoting early, and each % is doubled so cmd does not expand it
        /// as a variable. For example, my"key%1 becomes "mykey%%1", which the batch sees as
        /// mykey%1.
        /// </summary>
        private static string QuoteBatchArg(string value)
        {
            return "\"" + value.Replace("\"", string.Empty).Replace("%", "%%") + "\"";
        }

        /// <summary>
        /// True only when the file exists and was last written at or after since. A file left from
        /// an earlier run, written before the script started, counts as not created.
        /// </summary>
        private static bool IsNewFile(string path, DateTime since)
        {
            return System.IO.File.Exists(path) && System.IO.File.GetLastWriteTime(path) >= since;
        }

        /// <summary>
        /// Writes rootca.conf, plus server.conf and client.conf when those boxes are checked, and
        /// then CABuild.bat into CAPath. The script uses bare relative file names, so it must run
        /// with CAPath as its working directory, as button1_Click arranges.
        /// </summary>
        private void GenCABatch(string CAPath)
        {
            // The root config is written whether or not a new root is requested.
            GenRootConfig(CAPath);
            System.Threading.Thread.Sleep(300);

            StringBuilder caBatch = new StringBuilder();
            string CABuildFilePath = CAPath + "\\CABuild.bat";

            if (ckbNewRoot.Checked)
            {
                // The new root key, the self-signed rootCA.pem and dh1024.pem are not in the
                // delete list below, so they stay in the folder.
                caBatch.AppendLine("openssl dsaparam -genkey -out rootCA.key 2048");
                caBatch.AppendLine("openssl req -x509 -new -nodes -key rootCA.key -sha256 -days 1024 -out rootCA.pem -config rootca.conf");
                caBatch.AppendLine("openssl dhparam -out dh1024.pem 2048");
            }

            if (ckbNewServer.Checked)
            {
                GenServerConfig(CAPath);
                // The server gets an EC key on prime256v1 and a separate DSA key. The DSA key
                // signs the CSR, and -force_pubkey then puts the EC public key into the issued
                // certificate, so the EC private key is the one that matches it.
                caBatch.AppendLine("openssl ecparam -name prime256v1 -out s_prime256v1.pem");
                caBatch.AppendLine("openssl ecparam -in s_prime256v1.pem -genkey -noout -out server.key");
                caBatch.AppendLine("openssl ec -in server.key -pubout -out server_pub.pem");
                caBatch.AppendLine("openssl dsaparam -genkey -out serverdsa.pem 1024");
                caBatch.AppendLine("openssl req -new -key serverdsa.pem -out server.csr -config server.conf");

                // With a new root, the script signs with rootCA.key and rootCA.pem, which the
                // earlier lines create in the same folder. Without one, it uses the user's
                // selected key and PEM paths, quoted through QuoteBatchArg.
                if (ckbNewRoot.Checked)
                    caBatch.AppendLine("openssl x509 -req -in server.csr -CAkey ./rootCA.key -CA ./rootCA.pem -force_pubkey server_pub.pem -out server_cert.pem -CAcreateserial");
                else
                    caBatch.AppendLine("openssl x509 -req -in server.csr -CAkey " + QuoteBatchArg(txtRootKey.Text) + " -CA " + QuoteBatchArg(txtRootPem.Text) + " -force_pubkey server_pub.pem -out server_cert.pem -CAcreateserial");
                // copy a + b joins the certificate and the EC private key into one file. It is
                // named after txtServer plus .pem, or server.pem when the box is empty.
                caBatch.AppendLine("copy server_cert.pem + server.key " + QuoteBatchArg(string.IsNullOrEmpty(txtServer.Text) ? "server.pem" : txtServer.Text+".pem"));
            }

            if (ckbNewClient.Checked)
            {
                GenClientConfig(CAPath);
                // Same steps as the server block but with c_ and client file names, so both can be
                // created in one run without overwriting each other.
                caBatch.AppendLine("openssl ecparam -name prime256v1 -out c_prime256v1.pem");
                caBatch.AppendLine("openssl ecparam -in c_prime256v1.pem -genkey -noout -out client.key");
                caBatch.AppendLine("openssl ec -in client.key -pubout -out client_pub.pem");
                caBatch.AppendLine("openssl dsaparam -genkey -out clientdsa.pem 1024");
                caBatch.AppendLine("openssl req -new -key clientdsa.pem -out client.csr -config client.conf");

                if (ckbNewRoot.Checked)
                    caBatch.AppendLine("openssl x509 -req -in client.csr -CAkey ./rootCA.key -CA ./rootCA.pem -force_pubkey client_pub.pem -out client_cert.pem -CAserial ./*.srl");
                else
                    caBatch.AppendLine("openssl x509 -req -in client.csr -CAkey " + QuoteBatchArg(txtRootKey.Text) + " -CA " + QuoteBatchArg(txtRootPem.Text) + " -force_pubkey client_pub.pem -out client_cert.pem -CAserial ./*.srl");

                // The combined client file is named from txtClient plus .pem, or client.pem when
                // the box is empty. button1_Click checks for this same name afterwards.
                caBatch.AppendLine("copy client_cert.pem + client.key " + QuoteBatchArg(string.IsNullOrEmpty(txtClient.Text) ? "client.pem" : txtClient.Text + ".pem"));
            }

            // Deletes the intermediate files and configs whether or not each block ran. cmd
            // reports a missing file but goes on with the next line, so the skipped sections do no
            // harm.
            caBatch.AppendLine("del rootCA.srl");
            caBatch.AppendLine("del s_prime256v1.pem");
            caBatch.AppendLine("del server_cert.pem");
            caBatch.AppendLine("del server.key");
            caBatch.AppendLine("del server.csr");
            caBatch.AppendLine("del server_cert.pem");
            caBatch.AppendLine("del server_pub.pem");
            caBatch.AppendLine("del serverdsa.pem");
            caBatch.AppendLine("del c_prime256v1.pem");
            caBatch.AppendLine("del client_cert.pem");
            caBatch.AppendLine("del client.key");
            caBatch.AppendLine("del client.csr");
            caBatch.AppendLine("del client_cert.pem");
            caBatch.AppendLine("del client_pub.pem");
            caBatch.AppendLine("del clientdsa.pem");
            caBatch.AppendLine("del rootca.conf");
            caBatch.AppendLine("del server.conf");
            caBatch.AppendLine("del client.conf");

            // AppendAllText creates the batch file if it is absent. button1_Click deletes it after
            // the run.
            System.IO.File.AppendAllText(CABuildFilePath, caBatch.ToString());
        }

        /// <summary>
        /// Checks for a usable openssl by sending "openssl version" to a hidden cmd.exe and reading
        /// all its output.
        /// </summary>
        private bool DetectOpenssl()
        {
            bool retVal = false;

            Process process = new Process();
            process.StartInfo.FileName = "cmd.exe";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardInput = true;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.CreateNoWindow = true;

            process.Start();

            process.StandardInput.WriteLine("openssl version");
            process.StandardInput.AutoFlush = true;
            process.StandardInput.Close();

            // Standard input must be closed first so cmd.exe exits;
            // otherwise StandardOutput.ReadToEnd will deadlock since the output stream is not closing
            string[] opensslOutput = process.StandardOutput.ReadToEnd().Split('\n');
            // Only lines containing "OpenSSL" (case-sensitive) are examined. The echoed command is
            // lowercase, so it does not match.
            for (int i = 0; i < opensslOutput.Length; i++)
            {
                if (opensslOutput[i].Contains("OpenSSL"))
                {
                    // Takes the second space-separated word as the version. For "OpenSSL 1.1.1"
                    // this is "1.1.1", which parses, so retVal becomes true. A word like "1.1.1w"
                    // throws FormatException and leaves retVal false.
                    string opensslVersion = opensslOutput[i].Split(' ')[1];
                    try
                    {
                        // Any parse exception caught below leaves retVal as it was, so one
                        // parsable line anywhere in the output is enough.
                        Version.Parse(opensslVersion);
                        retVal = true;
                    }
                    catch (ArgumentNullException) { }
                    catch (ArgumentOutOfRangeException) { }
                    catch (ArgumentException) { }
                    catch (FormatException) { }
                    catch (OverflowException) { }
                }
            }

            // Waits for cmd.exe to exit once its output is fully read, then releases the process.
            process.WaitForExit();
            process.Close();

            return retVal;
        }

        /// <summary>
        /// Writes an OpenSSL req config with prompt = no, so req takes the subject from the
        /// req_distinguished_name section instead of asking. CN here is rootca; the server and
        /// client configs below differ only in CN and challengePassword.
        /// </summary>
        private void GenRootConfig(string CAPath)
        {
            StringBuilder rootConfig = new StringBuilder();
            string rootConfigFilePath = CAPath + "\\rootca.conf";

            rootConfig.AppendLine("[ req ]");
            rootConfig.AppendLine("default_bits           = 2048");
            rootConfig.AppendLine("default_keyfile        = rootkeyfile.pem");
            rootConfig.AppendLine("distinguished_name     = req_distinguished_name");
            rootConfig.AppendLine("attributes             = req_attributes");
            rootConfig.AppendLine("prompt                 = no");
            rootConfig.AppendLine("output_password        = mypass");
            rootConfig.AppendLine("");
            rootConfig.AppendLine("[req_distinguished_name]");
            rootConfig.AppendLine("C                      = TW");
            rootConfig.AppendLine("ST                     = Test State or Province");
            rootConfig.AppendLine("L                      = taipei");
            rootConfig.AppendLine("O                      = exampleorg");
            rootConfig.AppendLine("OU                     = exampleunit");
            rootConfig.AppendLine("CN                     = rootca");
            rootConfig.AppendLine("emailAddress           = test@email.address");
            rootConfig.AppendLine("[ req_attributes ]");
            rootConfig.AppendLine("challengePassword              = ");
            System.IO.File.AppendAllText(rootConfigFilePath, rootConfig.ToString());
        }

        /// <summary>
        /// Same layout as the root config, with CN = server, written to server.conf for the server
        /// CSR step.
        /// </summary>
        private void GenServerConfig(string CAPath)
        {
            StringBuilder rootConfig = new StringBuilder();
            string rootConfigFilePath = CAPath + "\\server.conf";

            rootConfig.AppendLine("[ req ]");
            rootConfig.AppendLine("default_bits           = 2048");
            rootConfig.AppendLine("default_keyfile        = rootkeyfile.pem");
            rootConfig.AppendLine("distinguished_name     = req_distinguished_name");
            rootConfig.AppendLine("attributes             = req_attributes");
            rootConfig.AppendLine("prompt                 = no");
            rootConfig.AppendLine("output_password        = mypass");
            rootConfig.AppendLine("");
            rootConfig.AppendLine("[req_distinguished_name]");
            rootConfig.AppendLine("C                      = TW");
            rootConfig.AppendLine("ST                     = Test State or Province");
            rootConfig.AppendLine("L                      = taipei");
            rootConfig.AppendLine("O                      = exampleorg");
            rootConfig.AppendLine("OU                     = exampleunit");
            rootConfig.AppendLine("CN                     = server");
            rootConfig.AppendLine("emailAddress           = test@email.address");
            rootConfig.AppendLine("[ req_attributes ]");
            rootConfig.AppendLine("challengePassword              = password");
            System.IO.File.AppendAllText(rootConfigFilePath, rootConfig.ToString());
        }

        /// <summary>
        /// Same layout again, with CN = client, written to client.conf for the client CSR step.
        /// </summary>
        private void GenClientConfig(string CAPath)
        {
            StringBuilder clientConfig = new StringBuilder();
            string clientConfigFilePath = CAPath + "\\client.conf";

            clientConfig.AppendLine("[ req ]");
            clientConfig.AppendLine("default_bits           = 2048");
            clientConfig.AppendLine("default_keyfile        = rootkeyfile.pem");
            clientConfig.AppendLine("distinguished_name     = req_distinguished_name");
            clientConfig.AppendLine("attributes             = req_attributes");
            clientConfig.AppendLine("prompt                 = no");
            clientConfig.AppendLine("output_password        = mypass");
            clientConfig.AppendLine("");
            clientConfig.AppendLine("[req_distinguished_name]");
            clientConfig.AppendLine("C                      = TW");
            clientConfig.AppendLine("ST                     = Test State or Province");
            clientConfig.AppendLine("L                      = taipei");
            clientConfig.AppendLine("O                      = exampleorg");
            clientConfig.AppendLine("OU                     = exampleunit");
            clientConfig.AppendLine("CN                     = client");
            clientConfig.AppendLine("emailAddress           = test@email.address");
            clientConfig.AppendLine("[ req_attributes ]");
            clientConfig.AppendLine("challengePassword              = password");
            System.IO.File.AppendAllText(clientConfigFilePath, clientConfig.ToString());
        }

        /// <summary>
        /// Setting ckbNewRoot.Checked from false to true raises ckbNewRoot_CheckedChanged, so
        /// panel1 starts disabled and the server and client groups start enabled.
        /// </summary>
        private void CreateCAForm_Load(object sender, EventArgs e)
        {
            txtClient.Text = "client";
            txtServer.Text = "server";
            ckbNewRoot.Checked = ckbNewServer.Checked = ckbNewClient.Checked = true;
        }

        /// <summary>
        /// The guard matches the enable rule for the server and client groups. Without a new root,
        /// both existing root paths must be filled, or the click does nothing and the form stays
        /// open.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (ckbNewRoot.Checked || (!string.IsNullOrEmpty(txtRootKey.Text) && !string.IsNullOrEmpty(txtRootPem.Text)))
            {
                FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
                // The folder dialog starts at the process's current directory.
                folderBrowserDialog.SelectedPath = Environment.CurrentDirectory;

                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    string CAPath = folderBrowserDialog.SelectedPath;
                    // GenCABatch must finish writing CABuild.bat before it is started; the short
                    // sleep follows that write.
                    GenCABatch(CAPath);			            // Generate CA batch and metadata.
                    System.Threading.Thread.Sleep(200);

                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.WorkingDirectory = CAPath;
                    startInfo.FileName = "CABuild.bat";
                    startInfo.WindowStyle = ProcessWindowStyle.Hidden;

                    // The time is taken before the script starts, so IsNewFile accepts only files
                    // the script wrote or rewrote.
                    DateTime startTime = DateTime.Now;
                    Process proc = Process.Start(startInfo);

                    // Blocks the UI thread until the whole batch finishes.
                    proc.WaitForExit();

                    //Delete generation batch file in the CA directory.
                    System.IO.File.Delete(CAPath + "\\CABuild.bat");

                    // Starts true and is ANDed with each checked part, so one missing or stale
                    // output gives the failure message.
                    bool created = true;
                    if (ckbNewRoot.Checked)
                        created &= IsNewFile(System.IO.Path.Combine(CAPath, "rootCA.pem"), startTime);
                    // Builds the same file name that GenCABatch gave copy, with quotes removed as
                    // QuoteBatchArg does. The doubled % has already become single % when the batch
                    // ran, so the names agree.
                    if (ckbNewServer.Checked)
                        created &= IsNewFile(System.IO.Path.Combine(CAPath, (string.IsNullOrEmpty(txtServer.Text) ? "server.pem" : txtServer.Text + ".pem").Replace("\"", string.Empty)), startTime);
                    if (ckbNewClient.Checked)
                        created &= IsNewFile(System.IO.Path.Combine(CAPath, (string.IsNullOrEmpty(txtClient.Text) ? "client.pem" : txtClient.Text + ".pem").Replace("\"", string.Empty)), startTime);

                    if (created)
                        MessageBox.Show(msgCASuccess);
                    else
                        MessageBox.Show(msgCAFail);

                }

                // Reached after the guard passes, even if the folder dialog was cancelled; the
                // form then closes with OK.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Panel1 holds the existing-root pickers, so it is disabled when a new root is created.
        /// The server and client groups stay usable when a new root is created or both root paths
        /// are set.
        /// </summary>
        private void ckbNewRoot_CheckedChanged(object sender, EventArgs e)
        {
            panel1.Enabled = !ckbNewRoot.Checked;
            groupBox2.Enabled = groupBox3.Enabled = ckbNewRoot.Checked || (!string.IsNullOrEmpty(txtRootKey.Text) && !string.IsNullOrEmpty(txtRootPem.Text));
        }

        /// <summary>
        /// Puts the chosen root key path into txtRootKey, which raises txtRoot_TextChanged.
        /// FilterIndex is 1-based, so 2 opens with "All files" selected.
        /// </summary>
        private void btnKey_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "key file (*.key)|*.key|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                //Get the path of specified file
                txtRootKey.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Same as btnKey_Click, but for the root certificate PEM, which goes into txtRootPem.
        /// </summary>
        private void btnPem_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "pem file (*.pem)|*.pem|All files (*.*)|*.*";
            openFileDialog.FilterIndex = 2;
            openFileDialog.RestoreDirectory = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                //Get the path of specified file
                txtRootPem.Text = openFileDialog.FileName;
            }
        }

        /// <summary>
        /// Shared TextChanged handler for both root path boxes. It recomputes the same enable rule
        /// as ckbNewRoot_CheckedChanged, so typing or picking a path can unlock the server and
        /// client groups.
        /// </summary>
        private void txtRoot_TextChanged(object sender, EventArgs e)
        {
            groupBox2.Enabled = groupBox3.Enabled = ckbNewRoot.Checked || (!string.IsNullOrEmpty(txtRootKey.Text) && !string.IsNullOrEmpty(txtRootPem.Text));
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only when disposing is true are the managed designer components released; the base
            // class handles the rest.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.txtRootPem = new System.Windows.Forms.TextBox();
            this.ckbNewRoot = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnKey = new System.Windows.Forms.Button();
            this.txtRootKey = new System.Windows.Forms.TextBox();
            this.btnPem = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.ckbNewServer = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.ckbNewClient = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.txtClient = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(129, 321);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 30);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Location = new System.Drawing.Point(219, 321);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 30);
            this.button2.TabIndex = 2;
            this.button2.Text = "Cancel";
            // 
            // txtRootPem
            // 
            this.txtRootPem.Location = new System.Drawing.Point(8, 7);
            this.txtRootPem.MaxLength = 126;
            this.txtRootPem.Name = "txtRootPem";
            this.txtRootPem.Size = new System.Drawing.Size(167, 22);
            this.txtRootPem.TabIndex = 3;
            this.txtRootPem.TextChanged += new System.EventHandler(this.txtRoot_TextChanged);
            // 
            // ckbNewRoot
            // 
            this.ckbNewRoot.AutoSize = true;
            this.ckbNewRoot.Location = new System.Drawing.Point(17, 21);
            this.ckbNewRoot.Name = "ckbNewRoot";
            this.ckbNewRoot.Size = new System.Drawing.Size(118, 16);
            this.ckbNewRoot.TabIndex = 4;
            this.ckbNewRoot.Text = "Create new RootCA";
            this.ckbNewRoot.UseVisualStyleBackColor = true;
            this.ckbNewRoot.CheckedChanged += new System.EventHandler(this.ckbNewRoot_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Controls.Add(this.ckbNewRoot);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(282, 105);
            this.groupBox1.TabIndex = 6;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "RootCA";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnKey);
            this.panel1.Controls.Add(this.txtRootPem);
            this.panel1.Controls.Add(this.txtRootKey);
            this.panel1.Controls.Add(this.btnPem);
            this.panel1.Location = new System.Drawing.Point(9, 38);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(267, 61);
            this.panel1.TabIndex = 10;
            // 
            // btnKey
            // 
            this.btnKey.Location = new System.Drawing.Point(181, 33);
            this.btnKey.Name = "btnKey";
            this.btnKey.Size = new System.Drawing.Size(76, 21);
            this.btnKey.TabIndex = 9;
            this.btnKey.Text = "Select KEY";
            this.btnKey.Click += new System.EventHandler(this.btnKey_Click);
            // 
            // txtRootKey
            // 
            this.txtRootKey.Location = new System.Drawing.Point(9, 33);
            this.txtRootKey.MaxLength = 126;
            this.txtRootKey.Name = "txtRootKey";
            this.txtRootKey.Size = new System.Drawing.Size(166, 22);
            this.txtRootKey.TabIndex = 8;
            this.txtRootKey.TextChanged += new System.EventHandler(this.txtRoot_TextChanged);
            // 
            // btnPem
            // 
            this.btnPem.Location = new System.Drawing.Point(181, 8);
            this.btnPem.Name = "btnPem";
            this.btnPem.Size = new System.Drawing.Size(75, 21);
            this.btnPem.TabIndex = 7;
            this.btnPem.Text = "Select PEM";
            this.btnPem.Click += new System.EventHandler(this.btnPem_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.ckbNewServer);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.txtServer);
            this.groupBox2.Location = new System.Drawing.Point(12, 124);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(282, 83);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Server";
            // 
            // ckbNewServer
            // 
            this.ckbNewServer.AutoSize = true;
            this.ckbNewServer.Location = new System.Drawing.Point(18, 23);
            this.ckbNewServer.Name = "ckbNewServer";
            this.ckbNewServer.Size = new System.Drawing.Size(128, 16);
            this.ckbNewServer.TabIndex = 7;
            this.ckbNewServer.Text = "Create new Server CA";
            this.ckbNewServer.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 52);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(32, 12);
            this.label3.TabIndex = 6;
            this.label3.Text = "Name";
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(63, 48);
            this.txtServer.MaxLength = 126;
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(129, 22);
            this.txtServer.TabIndex = 4;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.ckbNewClient);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.txtClient);
            this.groupBox3.Location = new System.Drawing.Point(12, 213);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(282, 83);
            this.groupBox3.TabIndex = 8;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Client";
            // 
            // ckbNewClient
            // 
            this.ckbNewClient.AutoSize = true;
            this.ckbNewClient.Location = new System.Drawing.Point(18, 23);
            this.ckbNewClient.Name = "ckbNewClient";
            this.ckbNewClient.Size = new System.Drawing.Size(126, 16);
            this.ckbNewClient.TabIndex = 7;
            this.ckbNewClient.Text = "Create new Client CA";
            this.ckbNewClient.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 53);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(32, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "Name";
            // 
            // txtClient
            // 
            this.txtClient.Location = new System.Drawing.Point(63, 48);
            this.txtClient.MaxLength = 126;
            this.txtClient.Name = "txtClient";
            this.txtClient.Size = new System.Drawing.Size(129, 22);
            this.txtClient.TabIndex = 4;
            // 
            // CreateCAForm
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.CancelButton = this.button2;
            this.ClientSize = new System.Drawing.Size(316, 363);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "CreateCAForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.CreateCAForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
