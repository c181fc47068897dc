/*
 * Runs a loopback test of one serial port from a Windows Forms dialog, with the test itself on a
 * worker thread. Pressing Test captures the chosen port and starts ThreadTest. ThreadTest opens
 * the port, has TestParameters drop every baud rate, parity, data bit and stop bit value the port
 * rejects, checks RTS/CTS and DTR/DSR/DCD with TestModemLine, then calls TestReadWrite once for
 * every remaining combination. The UI and the worker share two kinds of state: the m_UserCanceled
 * flag, set by the Cancel-labelled button and polled by CheckUserCanceled, and the m_Active
 * fields, which let TestReadWrite restore the case's settings after reopening the port. Every UI
 * update from the worker goes through SetControl or AppendLog, which hand the work to the UI
 * thread.
 */
using System;
using System.Drawing;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using SelbeVex;
using ObdaTia;
using ElteRa.W32Port;
using System.Text;

namespace ElteRa
{
    /// <summary>
    /// Summary description for SimpleSerialTestFormW32.
    /// </summary>
    public class SimpleSerialTestFormW32 : SelnoviaFormBase
    {
        /// <summary>
        /// The Exit button's caption also records whether a run is active: btExit_Click treats a
        /// caption equal to m_btExitText2 as a cancel request and any other caption as a request to
        /// close the form.
        /// </summary>
        private static string m_btExitText1 = "Exit";
        private static string m_btExitText2 = "Cancel";
        /// <summary>
        /// These are built-in English texts that the constructor replaces from the language node.
        /// Before logging, each %Name% marker is swapped for its value with string.Replace.
        /// </summary>
        private static string m_Message1 = "You have to choose one COM port first.";
        private static string m_Message2 = "User Canceled";
        private static string m_Message3 = "Test RTS/CTS failed";
        private static string m_Message4 = "Test DTR/DSR/DCD failed";
        private static string m_Message5 = "Testing Parameters";
        private static string m_Message6 = "Device does not support StopBits %StopBit%";
        private static string m_Message7 = "Device does not support DataBits %DataBits%";
        private static string m_Message8 = "Device does not support Parity %Parity%";
        private static string m_Message9 = "Device does not support BaudRate %BaudRate% bps";
        private static string m_Message10 = "Testing Parameters Done";
        private static string m_Message11 = "Write failed, %ErrorMessage%";
        private static string m_Message12 = "Retry open %ComPort% failed";
        private static string m_Message13 = "Receive data timeout";
        private static string m_Message14 = "Compare receive data failed";
        private static string m_Message15 = "Open %ComPort% failed";
        private static string m_Message16 = "Open %ComPort% success";
        private static string m_Message17 = "Test Modem Lines";
        private static string m_Message18 = "Modem Line Test Pass";
        private static string m_Message19 = "Testing baud rate: %BaudRate% parity: %Parity% dataBits: %DataBits% stopBits: %StopBits% => %Result%";
        private static string m_Message20 = "Pass";
        private static string m_Message21 = "Failed";
        private static string m_Message22 = "All test cases have been done.";
        private static string m_Message23 = "%TotalCase% test cases have been tested.";
        private static string m_Message24 = "%PassCase% test cases were passed.";
        private static string m_Message25 = "%FailCase% test cases were failed.";
        private static string m_Message26 = "Log file saved";

        /// <summary>
        /// These nodes are static, so every instance of this form shares them and the message
        /// strings read from them.
        /// </summary>
        private static SelnoviaDataNode m_LanguageDataNode = null;
        private static SelnoviaDataNode m_LayoutDataNode = null;
        private static SelnoviaDataNode m_ResourceDataNode = null;

        public override SelnoviaDataNode LanguageDataNode
        {
            set { m_LanguageDataNode = value; }
            get { return m_LanguageDataNode; }
        }

        public override SelnoviaDataNode LayoutDataNode
        {
            set { m_LayoutDataNode = value; }
            get { return m_LayoutDataNode; }
        }

        public override SelnoviaDataNode ResourceDataNode
        {
            set { m_ResourceDataNode = value; }
            get { return m_ResourceDataNode; }
        }

        /// <summary>
        /// No case ever sends more than MAXTESTLEN bytes, and the write and read buffers hold
        /// TESTDATALEN bytes. MAXTESTLEN must therefore stay no larger than TESTDATALEN, or Write
        /// and Read would run past the buffers.
        /// </summary>
        private const int MAXTESTLEN = 2048;
        private const int TESTDATALEN = 2048;

        private Label label1;
        private ComboBox cbPort;
        private ListBox lbLog;
        private SaveFileDialog saveFileDialog1;
        private Label lbMessage;

        private Button btSave;
        private CheckBox cbAutoScroll;
        private Button btTest;
        private Button btExit;

        private LocalSerialPortManager m_LSPM = LocalSerialPortManager.GetInstance();
        private string m_TestPort = "COM1";
        /// <summary>
        /// InitTestParameters fills these candidate lists and TestParameters prunes them; whatever
        /// is left drives the nested loops in ThreadTest. The parity and stop bit lists map each
        /// value to the text shown in log lines.
        /// </summary>
        private ArrayList m_TestBaudRate = new ArrayList();
        private SelnoviaUnsortedList m_TestParity = new SelnoviaUnsortedList();
        private ArrayList m_TestDatabits = new ArrayList();
        private SelnoviaUnsortedList m_TestStopbits = new SelnoviaUnsortedList();
        /// <summary>
        /// The constructor fills the write buffer once. Every read overwrites the read buffer,
        /// which is then compared against the first testLen bytes of the write buffer.
        /// </summary>
        private byte[] m_TestWriteData = new byte[TESTDATALEN];
        private byte[] m_TestReadData = new byte[TESTDATALEN];
        /// <summary>
        /// btExit_Click sets this flag on the UI thread, and CheckUserCanceled reads it on the
        /// worker thread.
        /// </summary>
        private bool m_UserCanceled = false;
        private Thread m_TestThread = null;

        private Port m_ComPort = null;
        /// <summary>
        /// These hold the settings of the case now running. ThreadTest saves them before each
        /// attempt so TestReadWrite can apply them again after it closes and reopens the port.
        /// </summary>
        private int m_ActiveBaudRate = 921600;
        private Parity m_ActiveParity = Parity.None;
        private int m_ActiveDataBits = 8;
        private StopBits m_ActiveStopBits = StopBits.One;

        /// <summary>
        /// Milliseconds that TestModemLine waits for each input line to follow the output it
        /// toggled.
        /// </summary>
        private const int MODEMLINE_TEST_TIMEOUT = 10000;

        private System.ComponentModel.IContainer components;

        public SimpleSerialTestFormW32()
        {
            InitializeComponent();
            LoadDataNode("SimpleSerialTestFormW32");

            // Each message is replaced by what GetString returns for its key in the language node,
            // with the built-in text passed as the argument. The two button captions are not read
            // here.
            m_Message1 = m_LanguageDataNode["Message1"].GetString(m_Message1);
            m_Message2 = m_LanguageDataNode["Message2"].GetString(m_Message2);
            m_Message3 = m_LanguageDataNode["Message3"].GetString(m_Message3);
            m_Message4 = m_LanguageDataNode["Message4"].GetString(m_Message4);
            m_Message5 = m_LanguageDataNode["Message5"].GetString(m_Message5);
            m_Message6 = m_LanguageDataNode["Message6"].GetString(m_Message6);
            m_Message7 = m_LanguageDataNode["Message7"].GetString(m_Message7);
            m_Message8 = m_LanguageDataNode["Message8"].GetString(m_Message8);
            m_Message9 = m_LanguageDataNode["Message9"].GetString(m_Message9);
            m_Message10 = m_LanguageDataNode["Message10"].GetString(m_Message10);
            m_Message11 = m_LanguageDataNode["Message11"].GetString(m_Message11);
            m_Message12 = m_LanguageDataNode["Message12"].GetString(m_Message12);
            m_Message13 = m_LanguageDataNode["Message13"].GetString(m_Message13);
            m_Message14 = m_LanguageDataNode["Message14"].GetString(m_Message14);
            m_Message15 = m_LanguageDataNode["Message15"].GetString(m_Message15);
            m_Message16 = m_LanguageDataNode["Message16"].GetString(m_Message16);
            m_Message17 = m_LanguageDataNode["Message17"].GetString(m_Message17);
            m_Message18 = m_LanguageDataNode["Message18"].GetString(m_Message18);
            m_Message19 = m_LanguageDataNode["Message19"].GetString(m_Message19);
            m_Message20 = m_LanguageDataNode["Message20"].GetString(m_Message20);
            m_Message21 = m_LanguageDataNode["Message21"].GetString(m_Message21);
            m_Message22 = m_LanguageDataNode["Message22"].GetString(m_Message22);
            m_Message23 = m_LanguageDataNode["Message23"].GetString(m_Message23);
            m_Message24 = m_LanguageDataNode["Message24"].GetString(m_Message24);
            m_Message25 = m_LanguageDataNode["Message25"].GetString(m_Message25);
            m_Message26 = m_LanguageDataNode["Message26"].GetString(m_Message26);

            // Refresh port list
            cbPort.Items.Clear();
            // The drop-down is filled from the port manager's list. If that list is empty, nothing
            // is selected and btTest_Click refuses to start.
            IEnumerator portEnumerator = m_LSPM.GetComPortEnumerator().GetEnumerator();
            while (portEnumerator.MoveNext())
            {
                cbPort.Items.Add(((HostComPortInfo)portEnumerator.Current).PortName);
            }

            if (cbPort.Items.Count > 0)
            {
                // Select the first item
                cbPort.SelectedIndex = 0;
            }

            // Init test data
            for (int i = 0; i < TESTDATALEN; ++i)
            {
                // Bytes run from 32 to 121 and repeat every 90 bytes, so no byte is zero. For
                // example, index 0 gives 32 and index 95 gives 32 + 5 = 37.
                m_TestWriteData[i] = (byte)(32 + i % 90);
            }
        }

        /// <summary>
        /// Every candidate list is reset to its full set, so values dropped in a previous run are
        /// tried again. Data bits are listed from 9 downward, which makes TestParameters settle on
        /// the widest accepted width.
        /// </summary>
        private void InitTestParameters()
        {
            m_TestBaudRate.Clear();
            m_TestBaudRate.Add(50);
            m_TestBaudRate.Add(75);
            m_TestBaudRate.Add(110);
            m_TestBaudRate.Add(134);
            m_TestBaudRate.Add(150);
            m_TestBaudRate.Add(300);
            m_TestBaudRate.Add(600);
            m_TestBaudRate.Add(1200);
            m_TestBaudRate.Add(1800);
            m_TestBaudRate.Add(2400);
            m_TestBaudRate.Add(4800);
            m_TestBaudRate.Add(7200);
            m_TestBaudRate.Add(9600);
            m_TestBaudRate.Add(14400);
            m_TestBaudRate.Add(19200);
            m_TestBaudRate.Add(38400);
            m_TestBaudRate.Add(57600);
            m_TestBaudRate.Add(115200);
            m_TestBaudRate.Add(230400);
            m_TestBaudRate.Add(460800);
            m_TestBaudRate.Add(921600);

            m_TestParity.Clear();
            m_TestParity.Add(Parity.None, "None");
            m_TestParity.Add(Parity.Even, "Even");
            m_TestParity.Add(Parity.Odd, "Odd");
            m_TestParity.Add(Parity.Mark, "Mark");
            m_TestParity.Add(Parity.Space, "Space");

            m_TestDatabits.Clear();
            m_TestDatabits.Add(9);
            m_TestDatabits.Add(8);
            m_TestDatabits.Add(7);
            m_TestDatabits.Add(6);
            m_TestDatabits.Add(5);
            m_TestDatabits.Add(4);

            m_TestStopbits.Clear();
            m_TestStopbits.Add(StopBits.One, "1");
            m_TestStopbits.Add(StopBits.Two, "2");
        }

        /// <summary>
        /// This handler runs on the UI thread. It locks the port choice and the Test button,
        /// relabels Exit as Cancel, and reads the selected port name here so the worker thread
        /// never touches cbPort.
        /// </summary>
        private void btTest_Click(object sender, EventArgs e)
        {
            if (cbPort.SelectedIndex == -1)
            {
                MessageBox.Show(m_Message1);
                return;
            }

            SetControl(this, new SetControlEventArgs(btTest, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(cbPort, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(btExit, ControlAttributes.Text, m_btExitText2));

            if (m_TestThread != null && m_TestThread.ThreadState == ThreadState.Running)
            {
                return;
            }

            // The flag is cleared before the worker starts, so a cancel from the previous run does
            // not stop the new one at its first check.
            m_UserCanceled = false;
            m_TestPort = (string)cbPort.SelectedItem;
            lbLog.Items.Clear();
            Thread testThread = new Thread(new ThreadStart(ThreadTest));
            testThread.Name = "SimpleSerialTestThread";
            testThread.Start();
        }

        /// <summary>
        /// Cancelling works by throwing. None of the test steps that call this method catch the
        /// exception, so it unwinds to the outer catch in ThreadTest, which logs m_Message2 and
        /// closes the port.
        /// </summary>
        private void CheckUserCanceled()
        {
            if (m_UserCanceled)
            {
                throw new Exception(m_Message2);
            }
        }

        /// <summary>
        /// Each block sets the output to the opposite of what the input reads now, then polls until
        /// the input follows, failing after MODEMLINE_TEST_TIMEOUT. Running each block twice checks
        /// both levels. For example, if CTS reads false, RTS is set true and CTS must rise; then
        /// RTS is set false and CTS must fall.
        /// </summary>
        private bool TestModemLine()
        {
            bool pinStatus = false;
            DateTime startTime = DateTime.Now;

            // Test RTS/CTS
            pinStatus = m_ComPort.RtsEnable = !m_ComPort.CtsHolding;
            while (m_ComPort.CtsHolding != pinStatus)
            {
                TimeSpan diffTime = DateTime.Now.Subtract(startTime);
                if (diffTime.TotalMilliseconds > MODEMLINE_TEST_TIMEOUT)
                {
                    AppendLog(m_Message3);
                    return false;
                }

                CheckUserCanceled();
            }

            startTime = DateTime.Now;
            pinStatus = m_ComPort.RtsEnable = !m_ComPort.CtsHolding;
            while (m_ComPort.CtsHolding != pinStatus)
            {
                TimeSpan diffTime = DateTime.Now.Subtract(startTime);
                if (diffTime.TotalMilliseconds > MODEMLINE_TEST_TIMEOUT)
                {
                    AppendLog(m_Message3);
                    return false;
                }

                CheckUserCanceled();
            }

            // Test DTR/DSR/CD Please note, CD stands for
            // carrier detection. It is applicable for modem
            // connection.
            startTime = DateTime.Now;
            pinStatus = m_ComPort.DtrEnable = !m_ComPort.DsrHolding;
            // This loop ends as soon as either DSR or DCD matches the new DTR level.
            while (m_ComPort.DsrHolding != pinStatus && m_ComPort.CDHolding != pinStatus)
            {
                TimeSpan diffTime = DateTime.Now.Subtract(startTime);
                if (diffTime.TotalMilliseconds > MODEMLINE_TEST_TIMEOUT)
                {
                    AppendLog(m_Message4);
                    return false;
                }

                CheckUserCanceled();
            }

            startTime = DateTime.Now;
            pinStatus = m_ComPort.DtrEnable = !m_ComPort.DsrHolding;
            while (m_ComPort.DsrHolding != pinStatus && m_ComPort.CDHolding != pinStatus)
            {
                TimeSpan diffTime = DateTime.Now.Subtract(startTime);
                if (diffTime.TotalMilliseconds > MODEMLINE_TEST_TIMEOUT)
                {
                    AppendLog(m_Message4);
                    return false;
                }

                CheckUserCanceled();
            }

            // Turn off pins
            m_ComPort.DtrEnable = m_ComPort.RtsEnable = false;

            CheckUserCanceled();

            return true;
        }

        /// <summary>
        /// Each candidate is probed by assigning it to the open port. An exception means the value
        /// is not supported, so it is logged and removed, and later loops never try it. Each value
        /// is checked on its own against whatever other settings are current at the time, not in
        /// combination with the others.
        /// </summary>
        private void TestParameters()
        {
            AppendLog(m_Message5);

            // Set stop bit to the minimal one
            m_ComPort.StopBits = StopBits.One;

            // Test data bits
            foreach (int bits in (ArrayList)m_TestDatabits.Clone())
            {
                try
                {
                    m_ComPort.DataBits = bits;
                }
                catch
                {
                    AppendLog(m_Message7.Replace("%DataBits%", bits.ToString()));
                    m_TestDatabits.Remove(bits);
                }
            }

            // The port is left at the first surviving width (9 if that was accepted) while stop
            // bits and parity are probed. If every width was rejected, the list is empty, this
            // index throws, and the outer catch in ThreadTest ends the run.
            m_ComPort.DataBits = (int)m_TestDatabits[0];

            // Test stop bit
            foreach (StopBits stopBit in m_TestStopbits.Keys)
            {
                try
                {
                    m_ComPort.StopBits = stopBit;
                }
                catch
                {
                    AppendLog(m_Message6.Replace("%StopBit%", (string)m_TestStopbits[stopBit]));
                    m_TestStopbits.Remove(stopBit);
                }
            }

            // Test parity
            foreach (Parity parity in m_TestParity.Keys)
            {
                try
                {
                    m_ComPort.Parity = parity;
                }
                catch
                {
                    AppendLog(m_Message8.Replace("%Parity%", (string)m_TestParity[parity]));
                    m_TestParity.Remove(parity);
                }
            }

            // Test baud rate
            foreach (int baudRate in (ArrayList)m_TestBaudRate.Clone())
            {
                try
                {
                    // Baud rates are probed last, with the last accepted stop bit and parity still
                    // applied to the port.
                    m_ComPort.BaudRate = baudRate;
                }
                catch
                {
                    AppendLog(m_Message9.Replace("%BaudRate%", baudRate.ToString()));
                    m_TestBaudRate.Remove(baudRate);
                }
            }
            AppendLog(m_Message10);
        }

        /// <summary>
        /// Sends one block at the current settings, waits for it to come back through the loopback,
        /// and checks it byte by byte. Any failure is logged, returns false, and closes and reopens
        /// the port, so the next case starts on a reopened port.
        /// </summary>
        private bool TestReadWrite()
        {
            bool bWrite = false;
            int writeRetryCount = 0;
            try
            {
                // The block is about 1/20 s of line time, capped at MAXTESTLEN bytes. The timeout
                // is the transmit time, counting ten bit times per byte, plus 3000 ms. At 9600
                // bps, testLen is 480 and the timeout is 500 + 3000 = 3500 ms. At 50 bps, testLen
                // is 2 and the timeout is 3400 ms. At 921600 bps, testLen is 2048, the integer
                // transmit time is 22 ms, and the timeout is 3022 ms.
                int testLen = Math.Min(m_ComPort.BaudRate / 20, MAXTESTLEN);
                int timeout = testLen * 10 * 1000 / m_ComPort.BaudRate + 3000;

                m_ComPort.WriteTimeout = m_ComPort.ReadTimeout = timeout;

                // Write
                int readByteCount = 0;

                while (!bWrite)
                {
                    try
                    {
						m_ComPort.Write(m_TestWriteData, 0, testLen);
                        bWrite = true;
                    }
                    catch (Exception ex)
                    {
                        // A failed write is retried after the port is reopened. The fourth failure
                        // in a row gives up, so there are at most four attempts and three reopens.
                        writeRetryCount++;
                        if (writeRetryCount > 3)
                        {
                            throw new Exception(m_Message11.Replace("%ErrorMessage%", ex.Message));
                        }

                        // Close and re-open port
                        m_ComPort.Close();

                        Thread.Sleep(100);

                        DateTime now = DateTime.Now;
                        m_ComPort.Open();

                        Thread.Sleep(100);

                        // After Open, the code polls for up to 5000 ms for the port to report
                        // open; if it never does, the case fails with m_Message12.
                        while (!m_ComPort.IsOpen)
                        {
                            TimeSpan diffTime = DateTime.Now.Subtract(now);
                            if (diffTime.TotalMilliseconds > 5000)
                            {
                                throw new Exception(m_Message12.Replace("%ComPort%", m_TestPort));
                            }

                            Thread.Sleep(100);
                        }

                        // Reset parameters
                        m_ComPort.DiscardNull = false;
                        m_ComPort.BaudRate = m_ActiveBaudRate;
                        m_ComPort.Parity = m_ActiveParity;
                        m_ComPort.DataBits = m_ActiveDataBits;
                        m_ComPort.StopBits = m_ActiveStopBits;

                        Thread.Sleep(100);
                    }
                }

                // Wait until all bytes are sent
                while (m_ComPort.BytesToWrite > 0)
                {
                    Thread.Sleep(100);
                }
                
                // Once the output queue is empty, the thread waits one more block transmit time
                // before reading. This is the same figure used in the timeout, for example 500 ms
                // for 480 bytes at 9600 bps.
                Thread.Sleep((testLen * 10 * 1000) / m_ComPort.BaudRate);

                // Read
                DateTime beginReadTime = DateTime.Now;
                // Each pass reads whatever has arrived into the buffer after the bytes already
                // received, then sleeps 100 ms. The whole loop is bounded by the timeout computed
                // above, measured from the start of reading.
                while (readByteCount < testLen)
                {
                    // Check if receive request is time out
                    if (DateTime.Now.Subtract(beginReadTime).TotalMilliseconds > timeout)
                    {
                        throw new Exception(m_Message13);
                    }

                    if (testLen - readByteCount > 0)
                    {
                        readByteCount += m_ComPort.Read(m_TestReadData, readByteCount, testLen - readByteCount);
                    }

                    Thread.Sleep(100);
                }

                // Compare
                byte dataMask = (byte)~(0xFF << (int)m_ComPort.DataBits);
                for (int i = 0; i < testLen; ++i)
                {
                    if ((m_TestWriteData[i] & dataMask) != m_TestReadData[i])
                    {
                        throw new Exception(m_Message14);
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the timeout and compare errors thrown above, is logged
                // here. The port is then closed and reopened so the next case starts on a reopened
                // port.
                AppendLog(ex.Message);

                // Close and re-open port
                m_ComPort.Close();

                Thread.Sleep(100);

                m_ComPort.Open();

                Thread.Sleep(100);

                // If the reopen failed, the error goes to SelnoviaLog rather than to the on-screen log.
                if (!m_ComPort.IsOpen)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Error, m_Message12.Replace("%ComPort%", m_TestPort), this.ToString());
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// This is the worker thread body, and every step runs inside one try. Any exception skips
        /// the rest of the run and the summary, is logged, and falls through to the cleanup that
        /// closes the port and restores the buttons. Such exceptions include a cancel from
        /// CheckUserCanceled, a failed open, or an empty data bit list.
        /// </summary>
        private void ThreadTest()
        {
            try
            {
                int totalCase = 0;
                int successCase = 0;
                int failCase = 0;

                // A new Port is created for every run. The open is judged by IsOpen after a 100 ms
                // pause.
                m_ComPort = new Port(m_TestPort);
                m_ComPort.Open();
                Thread.Sleep(100);
                if (!m_ComPort.IsOpen)
                {
                    throw new Exception(m_Message15.Replace("%ComPort%", m_TestPort));
                }
                AppendLog(m_Message16.Replace("%ComPort%", m_TestPort));

                // Init test parameters
                InitTestParameters();

                // Test parameters
                TestParameters();
                AppendLog(m_Message17);

                CheckUserCanceled();

                // TestModemLine logs a modem line failure itself, and the failure does not stop
                // the run; the data tests still follow.
                if (TestModemLine())
                {
                    AppendLog(m_Message18);
                }

                CheckUserCanceled();

                // Disable modem line
                m_ComPort.Close();
                Thread.Sleep(100);
                m_ComPort.Open();
                Thread.Sleep(100);
                if (!m_ComPort.IsOpen)
                {
                    throw new Exception(m_Message15.Replace("%ComPort%", m_TestPort));
                }

                // Test RW
                m_ComPort.DiscardNull = false;
                m_ComPort.Handshake = Handshake.None;

                string message = "";
                // The nested loops run every surviving combination, with stop bits outermost and
                // baud rate innermost. With nothing rejected, that is 2 × 6 × 5 × 21 = 1260 cases.
                foreach (StopBits stopbits in m_TestStopbits.Keys)
                {
                    foreach (int databits in m_TestDatabits)
                    {
                        foreach (Parity parity in m_TestParity.Keys)
                        {
                            foreach (int baudRate in m_TestBaudRate)
                            {
                                bool result = false;
                                try
                                {
                                    totalCase++;
                                    // These are saved before the port is touched, so the reopen
                                    // path in TestReadWrite restores this exact case.
                                    m_ActiveBaudRate = baudRate;
                                    m_ActiveParity = parity;
                                    m_ActiveDataBits = databits;
                                    m_ActiveStopBits = stopbits;

                                    // Set test parameters first
                                    m_ComPort.BaudRate = baudRate;
                                    m_ComPort.Parity = parity;
                                    // RS232 requires DataBits must > StopBits, so in 5 data bits and 1.5 stop bits
                                    // test case, we have to ensure the DataBits > StopBits.
                                    if (databits == 5 && stopbits == StopBits.Two)
                                    {
                                        // Stop bits go to One before the data width changes, so
                                        // the port never holds 5 data bits with 2 stop bits. The
                                        // case then runs and is logged as 1.5 stop bits through
                                        // m_ActiveStopBits.
                                        m_ComPort.StopBits = StopBits.One;
                                        m_ComPort.DataBits = databits;
                                        m_ComPort.StopBits = StopBits.OnePointFive;
                                        m_ActiveStopBits = StopBits.OnePointFive;
                                    }
                                    else
                                    {
                                        m_ComPort.DataBits = databits;
                                        m_ComPort.StopBits = stopbits;
                                    }

                                    // Send testing data
                                    result = TestReadWrite();
                                    Thread.Sleep(100);
                                }
                                catch (Exception ex)
                                {
                                    // An exception while applying settings lands here and leaves
                                    // result false, so the case counts as failed instead of ending
                                    // the run.
                                    AppendLog(ex.Message);
                                }
                                // This check runs after each case, so a cancel takes effect once
                                // the current case finishes, and no summary is logged.
                                CheckUserCanceled();
                                // Each field is padded to a fixed width so the log lines up as
                                // columns in the Courier New list box. For example, baud 9600
                                // becomes "9600" followed by four spaces, eight characters in all.
                                message = m_Message19.Replace("%BaudRate%", string.Format("{0, -8}", baudRate));
                                message = message.Replace("%Parity%", string.Format("{0, -6}", (string)m_TestParity[parity]));
                                message = message.Replace("%DataBits%", string.Format("{0, -2}", databits.ToString()));
                                if (m_ActiveStopBits == StopBits.OnePointFive)
                                {
                                    message = message.Replace("%StopBits%", string.Format("{0, -2}", "1.5"));
                                }
                                else
                                {
                                    message = message.Replace("%StopBits%", string.Format("{0, -2}", (string)m_TestStopbits[stopbits]));
                                }
                                if (result)
                                {
                                    message = message.Replace("%Result%", m_Message20);
                                    successCase++;
                                }
                                else
                                {
                                    message = message.Replace("%Result%", m_Message21);
                                    failCase++;
                                }

                                AppendLog(message);
                                message = "";
                            }
                        }
                    }
                }
                // This is reached only when every case has run, so totalCase equals successCase
                // plus failCase.
                AppendLog(m_Message22);
                AppendLog(m_Message23.Replace("%TotalCase%", totalCase.ToString()));
                AppendLog(m_Message24.Replace("%PassCase%", successCase.ToString()));
                AppendLog(m_Message25.Replace("%FailCase%", failCase.ToString()));
            }
            catch (Exception ex)
            {
                AppendLog(ex.Message);
            }

            // Cleanup runs whether the run finished, failed or was cancelled. The button changes
            // are then passed back to the UI thread.
            if (m_ComPort != null && m_ComPort.IsOpen)
            {
                m_ComPort.Close();
            }

            m_TestThread = null;
            SetControl(this, new SetControlEventArgs(btExit, ControlAttributes.Text, m_btExitText1));
            SetControl(this, new SetControlEventArgs(btTest, ControlAttributes.Enabled, true));
            SetControl(this, new SetControlEventArgs(cbPort, ControlAttributes.Enabled, true));
        }

        /// <summary>
        /// While the caption is the Cancel text, this button only raises m_UserCanceled, and the
        /// worker stops at its next check. Otherwise it closes the form.
        /// </summary>
        private void btExit_Click(object sender, EventArgs e)
        {
            if (btExit.Text.CompareTo(m_btExitText2) == 0)
            {
                m_UserCanceled = true;
                return;
            }

            Close();
        }

        /// <summary>
        /// This method is called from both threads. Off the UI thread, it reposts itself with
        /// BeginInvoke and returns at once without waiting. On the UI thread, it applies either the
        /// Text value or the Enabled value from the event args and ignores any other attribute.
        /// </summary>
        private void SetControl(object sender, SetControlEventArgs e)
        {
            if (e.Control.InvokeRequired)
            {
                e.Control.BeginInvoke(new SetControlEventHandler(SetControl), new object[] { sender, e });
                return;
            }
            else
            {
                if (e.Attribute == ControlAttributes.Text)
                {
                    e.Control.Text = e.StringValue;
                }
                else if (e.Attribute == ControlAttributes.Enabled)
                {
                    e.Control.Enabled = e.BooleanValue;
                }
            }
        }

        private void AppendLog(string msg)
        {
            AppendLog(this, new SetControlEventArgs(lbLog, ControlAttributes.Text, msg));
        }

        /// <summary>
        /// Uses the same marshaling as SetControl, but only StringValue is read from the args. Each
        /// added line enables Save Log, so that button stays off until something has been logged.
        /// </summary>
        private void AppendLog(object sender, SetControlEventArgs e)
        {
            if (lbLog.InvokeRequired)
            {
                lbLog.BeginInvoke(new SetControlEventHandler(AppendLog), new object[] { sender, e });
                return;
            }
            else
            {
                lbLog.Items.Add(e.StringValue);
                if (cbAutoScroll.Checked)
                {
                    // With auto scroll on, selecting the newest item scrolls it into view.
                    lbLog.SelectedIndex = lbLog.Items.Count - 1;
                }

                // Enable the Save Log button
                SetControl(this, new SetControlEventArgs(btSave, ControlAttributes.Enabled, true));

            }
        }

        /// <summary>
        /// Writes each log line as ASCII followed by CR LF; ASCII encoding replaces any character
        /// outside that range with a question mark. Either the success text or the exception text
        /// is shown in lbMessage.
        /// </summary>
        private void btSave_Click(object sender, EventArgs e)
        {
            if (saveFileDialog1.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }

            Stream stream = null;
            try
            {
                stream = saveFileDialog1.OpenFile();
                stream.Seek(0, SeekOrigin.End);

                foreach (string message in lbLog.Items)
                {
                    byte[] temp = System.Text.Encoding.ASCII.GetBytes(message);
                    stream.Write(temp, 0, temp.Length);

                    // Append line feed
                    stream.WriteByte((byte)13);
                    stream.WriteByte((byte)10);
                }

                stream.Close();

                lbMessage.Text = m_Message26;
            }
            catch (Exception ex)
            {
                lbMessage.Text = ex.Message;
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// lbLog uses OwnerDrawVariable, so each item is drawn here. Index is negative when there
        /// is no item to draw, and then only the background and focus rectangle are painted.
        /// </summary>
        private void lbLog_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0)
            {
                return;
            }
            string message = (string)lbLog.Items[e.Index];
            e.Graphics.DrawString(message,
                lbLog.Font,
                Brushes.Black,
                 e.Bounds);
        }

        /// <summary>
        /// Each row is sized to its measured text. HorizontalExtent grows, with a 20 pixel margin,
        /// whenever a line is wider than the current extent, so the horizontal scroll bar reaches
        /// the longest line.
        /// </summary>
        private void lbLog_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            string message = (string)lbLog.Items[e.Index];
            SizeF messageSize = e.Graphics.MeasureString(message, lbLog.Font);
            e.ItemHeight = (int)messageSize.Height;
            e.ItemWidth = (int)messageSize.Width;
            if (e.ItemWidth > lbLog.HorizontalExtent)
            {
                lbLog.HorizontalExtent = e.ItemWidth + 20;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not during
            // finalization; the base form then releases its own resources.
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
            this.label1 = new System.Windows.Forms.Label();
            this.cbPort = new System.Windows.Forms.ComboBox();
            this.lbLog = new System.Windows.Forms.ListBox();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.lbMessage = new System.Windows.Forms.Label();
            this.btSave = new System.Windows.Forms.Button();
            this.cbAutoScroll = new System.Windows.Forms.CheckBox();
            this.btTest = new System.Windows.Forms.Button();
            this.btExit = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Port";
            // 
            // cbPort
            // 
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Location = new System.Drawing.Point(51, 12);
            this.cbPort.Name = "cbPort";
            this.cbPort.Size = new System.Drawing.Size(121, 20);
            this.cbPort.TabIndex = 1;
            // 
            // lbLog
            // 
            this.lbLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbLog.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.lbLog.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbLog.FormattingEnabled = true;
            this.lbLog.HorizontalScrollbar = true;
            this.lbLog.ItemHeight = 15;
            this.lbLog.Location = new System.Drawing.Point(12, 38);
            this.lbLog.Name = "lbLog";
            this.lbLog.Size = new System.Drawing.Size(539, 259);
            this.lbLog.TabIndex = 2;
            this.lbLog.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbLog_DrawItem);
            this.lbLog.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.lbLog_MeasureItem);
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.AddExtension = false;
            this.saveFileDialog1.Filter = "All files (*.*)|*.*";
            // 
            // lbMessage
            // 
            this.lbMessage.Location = new System.Drawing.Point(178, 9);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(373, 23);
            this.lbMessage.TabIndex = 7;
            this.lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btSave
            // 
            this.btSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btSave.Enabled = false;
            this.btSave.Location = new System.Drawing.Point(141, 303);
            this.btSave.Name = "btSave";
            this.btSave.Size = new System.Drawing.Size(88, 23);
            this.btSave.TabIndex = 14;
            this.btSave.Text = "Save Log";
            this.btSave.UseVisualStyleBackColor = true;
            this.btSave.Click += new System.EventHandler(this.btSave_Click);
            // 
            // cbAutoScroll
            // 
            this.cbAutoScroll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cbAutoScroll.AutoSize = true;
            this.cbAutoScroll.Checked = true;
            this.cbAutoScroll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAutoScroll.Location = new System.Drawing.Point(12, 307);
            this.cbAutoScroll.Name = "cbAutoScroll";
            this.cbAutoScroll.Size = new System.Drawing.Size(123, 16);
            this.cbAutoScroll.TabIndex = 13;
            this.cbAutoScroll.Text = "Auto Scroll Messages";
            this.cbAutoScroll.UseVisualStyleBackColor = true;
            // 
            // btTest
            // 
            this.btTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btTest.Location = new System.Drawing.Point(395, 303);
            this.btTest.Name = "btTest";
            this.btTest.Size = new System.Drawing.Size(75, 23);
            this.btTest.TabIndex = 12;
            this.btTest.Text = "Test";
            this.btTest.UseVisualStyleBackColor = true;
            this.btTest.Click += new System.EventHandler(this.btTest_Click);
            // 
            // btExit
            // 
            this.btExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btExit.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btExit.Location = new System.Drawing.Point(476, 303);
            this.btExit.Name = "btExit";
            this.btExit.Size = new System.Drawing.Size(75, 23);
            this.btExit.TabIndex = 11;
            this.btExit.Text = "Exit";
            this.btExit.UseVisualStyleBackColor = true;
            this.btExit.Click += new System.EventHandler(this.btExit_Click);
            // 
            // SimpleSerialTestFormW32
            // 
            this.AcceptButton = this.btTest;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btExit;
            this.ClientSize = new System.Drawing.Size(563, 334);
            this.Controls.Add(this.btSave);
            this.Controls.Add(this.cbAutoScroll);
            this.Controls.Add(this.btTest);
            this.Controls.Add(this.btExit);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.lbLog);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.label1);
            this.MinimumSize = new System.Drawing.Size(420, 135);
            this.Name = "SimpleSerialTestFormW32";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Simple Serial Test Tool";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
