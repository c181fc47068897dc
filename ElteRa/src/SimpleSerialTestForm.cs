/*
 * Runs a serial-port test from a Windows Forms dialog: the user picks a port, and a worker thread
 * opens it, toggles RTS and DTR to check that CTS and DSR or DCD follow, then writes a byte
 * pattern and reads it back on the same port for every allowed mix of stop bits, data bits, parity
 * and baud rate. Each case is logged as pass or fail, and a summary follows. The worker thread
 * touches controls only through SetControl and AppendLog, which hand the work to the UI thread
 * with BeginInvoke. The Exit button's text doubles as the running flag: while a test runs it shows
 * the cancel text, a click only sets m_UserCanceled for the worker loops to poll, and
 * OnFormClosing refuses to close. All user-visible messages are swapped for localized text in the
 * constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using SelbeVex;
using ObdaTia;

namespace ElteRa
{
    /// <summary>
    /// Test dialog; its localized message fields are static, so every instance shares the text
    /// loaded by the most recent construction.
    /// </summary>
    public class SimpleSerialTestForm : SelnoviaFormBase
    {
        /// <summary>
        /// The current Exit button text is compared with m_btExitText1 in btExit_Click and
        /// OnFormClosing to tell idle from running, so the two localized texts must differ.
        /// </summary>
        private static String m_btExitText1 = "Exit";
        private static String m_btExitText2 = "Cancel";

        private static String m_MsgChooseComPortFirst = "You have to choose one COM port first.";
        private static String m_MsgUserCanceled = "User Canceled";
        private static String m_MsgTestRtsFailed = "Test RTS/CTS failed";
        private static String m_MsgTestDtrFailed = "Test DTR/DSR/DCD failed";
        /// <summary>
        /// Upper bound on bytes sent per test case; it also sizes both test buffers.
        /// </summary>
        private static readonly int MAXTESTLEN = 2048;
        /// <summary>
        /// Milliseconds a single modem-line toggle may take before ModemLineTest reports failure.
        /// </summary>
        private static readonly int MODEMLINE_TIMEOUT = 10000;
        /// <summary>
        /// Milliseconds used as the port write timeout and as the total budget for receiving one
        /// case's echoed bytes.
        /// </summary>
        private static readonly int WAIT_TIMEOUT = 20000;

        private static String m_MsgTestParameters = "Testing Parameters";
        private static String m_MsgNotSupportStopBit = "Device does not support Stop Bit %StopBit%";
        private static String m_MsgNotSupportDataBit = "Device does not support Data Bit %DataBits%";
        private static String m_MsgNotSupportParity = "Device does not support Parity %Parity%";
        private static String m_MsgNotSupportBaudRate = "Device does not support Baud Rate %BaudRate% bps";
        private static String m_MsgTestParametersDone = "Testing Parameters Done";

        private static String m_MsgWriteFailed = "Write failed, %ErrorMessage%";
        private static String m_MsgReopenComPortFailed = "Retry open %ComPort% failed";
        private static String m_MsgReceiveDataTimeout = "Receive data timeout";
        private static String m_MsgCompareDataFailed = "Compare receive data failed";

        private static String m_MsgOpenComPortFailed = "Open %ComPort% failed";
        private static String m_MsgOpenComPortSuccess = "Open %ComPort% success";

        private static String m_MsgTestModemLine = "Test Modem Lines";
        private static String m_MsgTestModemLinePass = "Modem Line Test Pass";

        /// <summary>
        /// Template for the per-case log line; SerialTest replaces each %...% placeholder with a
        /// padded value and the result text.
        /// </summary>
        private static String m_MsgTestingCondition = "Testing baud rate: %BaudRate% parity: %Parity% dataBits: %DataBits% stopBits: %StopBits% => %Result%";
        private static String m_MsgResultPass = "Pass";
        private static String m_MsgResultFailed = "Failed";

        private static String m_MsgAllDone = "All test cases have been done.";
        private static String m_MsgTotalCaseCount = "%TotalCase% test cases have been tested.";
        private static String m_MsgPassCaseCount = "%PassCase% test cases were passed.";
        private static String m_MsgFailCaseCount = "%FailCase% test cases were failed.";
        private static String m_MsgLogFileSaved = "Log file saved";

        /// <summary>
        /// Parity display names; the constructor copies them into m_Paritys after localization so
        /// the log shows translated names.
        /// </summary>
        private static String m_MsgParityNone = "None";
        private static String m_MsgParityOdd = "Odd";
        private static String m_MsgParityEven = "Even";
        private static String m_MsgParityMark = "Mark";
        private static String m_MsgParitySpace = "Space";

        /// <summary>
        /// Stop-bit display names, copied into m_StopBits after localization.
        /// </summary>
        private static String m_MsgStopBitsOne = "1";
        private static String m_MsgStopBitsTwo = "2";
        private static String m_MsgStopBitsOnePointFive = "1.5";

        /// <summary>
        /// Source of the port names listed in cbPort.
        /// </summary>
        private LocalSerialPortManager m_LSPM = LocalSerialPortManager.GetInstance();
        /// <summary>
        /// Static data nodes shared by all instances and exposed through the overriding properties
        /// below; the constructor reads message text from m_LanguageDataNode.
        /// </summary>
        private static SelnoviaDataNode m_LanguageDataNode;
        private static SelnoviaDataNode m_LayoutDataNode;
        private static SelnoviaDataNode m_ResourceDataNode;

        /// <summary>
        /// Set on the UI thread by btExit_Click and polled by every wait loop on the worker thread;
        /// btTest_Click clears it before each run.
        /// </summary>
        private bool m_UserCanceled;

        /// <summary>
        /// Cleared to null once SerialTest finishes.
        /// </summary>
        private Thread m_TestThread;
        private String m_PortName = "COM1";
        private SerialPort m_ComPort;
        /// <summary>
        /// Outgoing pattern, filled once in the constructor; m_TestReadData receives the echoed
        /// bytes for comparison.
        /// </summary>
        private byte[] m_TestWriteData = new byte[MAXTESTLEN];
        private byte[] m_TestReadData = new byte[MAXTESTLEN]; 

        /// <summary>
        /// Test matrix: SerialTest nests stop bits, data bits, parity and baud rate in that order,
        /// so baud rate varies fastest.
        /// </summary>
        private List<int> m_BaudRates;
        private List<int> m_DataBits;
        /// <summary>
        /// Keys are the values tested; each value is the display name written into the log line.
        /// </summary>
        private Dictionary<Parity, String> m_Paritys;
        private Dictionary<StopBits, String> m_StopBits;

        /// <summary>
        /// Builds the controls, localizes every message, fills the port list and the test matrix,
        /// and prepares the write pattern.
        /// </summary>
        public SimpleSerialTestForm()
        {
            this.InitializeComponent();

            LoadDataNode("SimpleSerialTestForm");

            // Each message is looked up by key in the language node, with the built-in English
            // text passed as the fallback argument to GetString.
            m_btExitText1 = m_LanguageDataNode["m_btExitText1"].GetString(m_btExitText1);
            m_btExitText2 = m_LanguageDataNode["m_btExitText2"].GetString(m_btExitText2);
            m_MsgChooseComPortFirst = m_LanguageDataNode["m_MsgChooseComPortFirst"].GetString(m_MsgChooseComPortFirst);
            m_MsgUserCanceled = m_LanguageDataNode["m_MsgUserCanceled"].GetString(m_MsgUserCanceled);
            m_MsgTestRtsFailed = m_LanguageDataNode["m_MsgTestRtsFailed"].GetString(m_MsgTestRtsFailed);
            m_MsgTestDtrFailed = m_LanguageDataNode["m_MsgTestDtrFailed"].GetString(m_MsgTestDtrFailed);

            m_MsgTestParameters = m_LanguageDataNode["m_MsgTestParameters"].GetString(m_MsgTestParameters);
            m_MsgNotSupportStopBit = m_LanguageDataNode["m_MsgNotSupportStopBit"].GetString(m_MsgNotSupportStopBit);
            m_MsgNotSupportDataBit = m_LanguageDataNode["m_MsgNotSupportDataBit"].GetString(m_MsgNotSupportDataBit);
            m_MsgNotSupportParity = m_LanguageDataNode["m_MsgNotSupportParity"].GetString(m_MsgNotSupportParity);
            m_MsgNotSupportBaudRate = m_LanguageDataNode["m_MsgNotSupportBaudRate"].GetString(m_MsgNotSupportBaudRate);
            m_MsgTestParametersDone = m_LanguageDataNode["m_MsgTestParametersDone"].GetString(m_MsgTestParametersDone);

            m_MsgWriteFailed = m_LanguageDataNode["m_MsgWriteFailed"].GetString(m_MsgWriteFailed);
            m_MsgReopenComPortFailed = m_LanguageDataNode["m_MsgReopenComPortFailed"].GetString(m_MsgReopenComPortFailed);
            m_MsgReceiveDataTimeout = m_LanguageDataNode["m_MsgReceiveDataTimeout"].GetString(m_MsgReceiveDataTimeout);
            m_MsgCompareDataFailed = m_LanguageDataNode["m_MsgCompareDataFailed"].GetString(m_MsgCompareDataFailed);

            m_MsgOpenComPortFailed = m_LanguageDataNode["m_MsgOpenComPortFailed"].GetString(m_MsgOpenComPortFailed); ;
            m_MsgOpenComPortSuccess = m_LanguageDataNode["m_MsgOpenComPortSuccess"].GetString(m_MsgOpenComPortSuccess); ;

            m_MsgTestModemLine = m_LanguageDataNode["m_MsgTestModemLine"].GetString(m_MsgTestModemLine);
            m_MsgTestModemLinePass = m_LanguageDataNode["m_MsgTestModemLinePass"].GetString(m_MsgTestModemLinePass);

            m_MsgTestingCondition = m_LanguageDataNode["m_MsgTestingCondition"].GetString(m_MsgTestingCondition);
            m_MsgResultPass = m_LanguageDataNode["m_MsgResultPass"].GetString(m_MsgResultPass);
            m_MsgResultFailed = m_LanguageDataNode["m_MsgResultFailed"].GetString(m_MsgResultFailed);

            m_MsgAllDone = m_LanguageDataNode["m_MsgAllDone"].GetString(m_MsgAllDone);
            m_MsgTotalCaseCount = m_LanguageDataNode["m_MsgTotalCaseCount"].GetString(m_MsgTotalCaseCount);
            m_MsgPassCaseCount = m_LanguageDataNode["m_MsgPassCaseCount"].GetString(m_MsgPassCaseCount);
            m_MsgFailCaseCount = m_LanguageDataNode["m_MsgFailCaseCount"].GetString(m_MsgFailCaseCount);
            m_MsgLogFileSaved = m_LanguageDataNode["m_MsgLogFileSaved"].GetString(m_MsgLogFileSaved);

            // The parity keys and the first two stop-bit keys are looked up without the m_ prefix
            // that the other keys use, so language files must match them as written.
            m_MsgParityNone = m_LanguageDataNode["MsgParityNone"].GetString(m_MsgParityNone);
            m_MsgParityOdd = m_LanguageDataNode["MsgParityOdd"].GetString(m_MsgParityOdd);
            m_MsgParityEven = m_LanguageDataNode["MsgParityEven"].GetString(m_MsgParityEven);
            m_MsgParityMark = m_LanguageDataNode["MsgParityMark"].GetString(m_MsgParityMark);
            m_MsgParitySpace = m_LanguageDataNode["MsgParitySpace"].GetString(m_MsgParitySpace);

            m_MsgStopBitsOne = m_LanguageDataNode["MsgStopBitsOne"].GetString(m_MsgStopBitsOne);
            m_MsgStopBitsTwo = m_LanguageDataNode["MsgStopBitsTwo"].GetString(m_MsgStopBitsTwo);
            m_MsgStopBitsOnePointFive = m_LanguageDataNode["m_MsgStopBitsOnePointFive"].GetString(m_MsgStopBitsOnePointFive);
            
            AdjustLocation(cbPort, label1, LocationOffset.Right, 6);
            AdjustLocation(btSave, cbAutoScroll, LocationOffset.Right, 6);

            // Each enumerated item is cast to HostComPortInfo, and only its PortName is kept in
            // the combo box.
            IEnumerator portEnum = m_LSPM.GetComPortEnumerator().GetEnumerator();
            cbPort.Items.Clear();
            while (portEnum.MoveNext())
            {
                cbPort.Items.Add(((HostComPortInfo)portEnum.Current).PortName);
            }
            // The first port is preselected; with no ports the list stays empty, and btTest_Click
            // then shows m_MsgChooseComPortFirst.
            if (cbPort.Items.Count > 0)
            {
                cbPort.SelectedIndex = 0;
            }

            // 21 standard rates in ascending order, from 50 to 921600 bps.
            m_BaudRates = new List<int>();
            m_BaudRates.Add(50); m_BaudRates.Add(75); m_BaudRates.Add(110);
            m_BaudRates.Add(134); m_BaudRates.Add(150); m_BaudRates.Add(300);
            m_BaudRates.Add(600); m_BaudRates.Add(1200); m_BaudRates.Add(1800);
            m_BaudRates.Add(2400); m_BaudRates.Add(4800); m_BaudRates.Add(7200);
            m_BaudRates.Add(9600); m_BaudRates.Add(14400); m_BaudRates.Add(19200);
            m_BaudRates.Add(38400); m_BaudRates.Add(57600); m_BaudRates.Add(115200);
            m_BaudRates.Add(230400); m_BaudRates.Add(460800); m_BaudRates.Add(921600);

            m_DataBits = new List<int>();
            m_DataBits.Add(8); m_DataBits.Add(7); m_DataBits.Add(6); m_DataBits.Add(5);
            
            // Built only after the localized parity and stop-bit names are loaded above, so the
            // log uses the translated text.
            m_Paritys = new Dictionary<Parity, String>();
            m_Paritys.Add(Parity.None, m_MsgParityNone);
            m_Paritys.Add(Parity.Odd, m_MsgParityOdd);
            m_Paritys.Add(Parity.Even, m_MsgParityEven);
            m_Paritys.Add(Parity.Mark, m_MsgParityMark);
            m_Paritys.Add(Parity.Space, m_MsgParitySpace);

            m_StopBits = new Dictionary<StopBits, String>();
            m_StopBits.Add(System.IO.Ports.StopBits.One, m_MsgStopBitsOne);
            m_StopBits.Add(System.IO.Ports.StopBits.Two, m_MsgStopBitsTwo);
            m_StopBits.Add(System.IO.Ports.StopBits.OnePointFive, m_MsgStopBitsOnePointFive);

            // Byte i is 32 + i % 90, so values cycle through 32..121: i = 0 gives 32, i = 89 gives
            // 121, and i = 90 wraps back to 32.
            for (int i = 0; i < MAXTESTLEN; i++)
            {
                m_TestWriteData[i] = (byte)(32+(i%90));
            }
        }

        #region Public Property

        public override SelbeVex.SelnoviaDataNode LanguageDataNode
        {
            get { return SimpleSerialTestForm.m_LanguageDataNode; }
            set { SimpleSerialTestForm.m_LanguageDataNode = value; }
        }

        public override SelbeVex.SelnoviaDataNode LayoutDataNode
        {
            get { return SimpleSerialTestForm.m_LayoutDataNode; }
            set { SimpleSerialTestForm.m_LayoutDataNode = value; }
        }

        public override SelbeVex.SelnoviaDataNode ResourceDataNode
        {
            get { return SimpleSerialTestForm.m_ResourceDataNode; }
            set { SimpleSerialTestForm.m_ResourceDataNode = value; }
        }

        #endregion

        #region Control Members

        /// <summary>
        /// Sets the Text or Enabled property of e.Control; any other attribute is ignored. When
        /// called off the UI thread it queues itself with BeginInvoke and returns at once, so the
        /// worker thread never blocks on the UI.
        /// </summary>
        private void SetControl(Object sender, SetControlEventArgs e)
        {
            if (e.Control.InvokeRequired)
            {
                e.Control.BeginInvoke(new SetControlEventHandler(this.SetControl), new object[] { sender, e });
                return;
            }
            if (e.Attribute == ControlAttributes.Text)
            {
                e.Control.Text = e.StringValue;
            }
            else if (e.Attribute == ControlAttributes.Enabled)
            {
                e.Control.Enabled = e.BooleanValue;
            }
        }

        /// <summary>
        /// Adds e.StringValue as a new log line on the UI thread, re-queuing itself with
        /// BeginInvoke when needed. When auto-scroll is checked it selects the last line, and it
        /// enables Save because the log now has content.
        /// </summary>
        private void AppendLog(Object sender, SetControlEventArgs e)
        {
            if (lbLog.InvokeRequired)
            {
                lbLog.BeginInvoke(new SetControlEventHandler(this.AppendLog), new object[] { sender, e });
                return;
            }
            this.lbLog.Items.Add(e.StringValue);
            if (cbAutoScroll.Checked)
            {
                lbLog.SelectedIndex = lbLog.Items.Count - 1;
            }
            SetControl(this, new SetControlEventArgs(btSave, ControlAttributes.Enabled, true));
        }

        /// <summary>
        /// Convenience overload used by the worker thread; lbLog is passed only as the event's
        /// control, and the string is the line to add.
        /// </summary>
        private void AppendLog(String msg)
        {
            AppendLog(this, new SetControlEventArgs(lbLog, ControlAttributes.Text, msg));
        }

        #endregion
 
        #region Test Members

        /// <summary>
        /// Checks the handshake lines, which must follow their outputs as on a loopback connection.
        /// Each of the two passes per pair drives the output to the opposite of the input's current
        /// state, then busy-waits until the input matches. For example, CTS false sets RTS true and
        /// waits for CTS true, and the second pass sets RTS false and waits for CTS false. Returns
        /// false on a timeout, which is logged, or on cancel, which is not.
        /// </summary>
        private bool ModemLineTest()
        {
            bool lineStatus;
            DateTime startTime;
            TimeSpan duration;

            for (int i = 0; i < 2; i++)
            {
                // The chained assignment stores into lineStatus the value just written to
                // RtsEnable.
                lineStatus = m_ComPort.RtsEnable = !m_ComPort.CtsHolding;
                startTime = DateTime.Now;
                while (m_ComPort.CtsHolding != lineStatus)
                {
                    duration = DateTime.Now.Subtract(startTime);
                    if (duration.TotalMilliseconds > MODEMLINE_TIMEOUT)
                    {
                        AppendLog(m_MsgTestRtsFailed);
                        return false;
                    }
                    if (m_UserCanceled) { return false; }
                }
            }
            for (int i = 0; i < 2; i++)
            {
                lineStatus = m_ComPort.DtrEnable = !m_ComPort.DsrHolding;
                startTime = DateTime.Now;
                // The wait ends as soon as either DSR or DCD follows DTR; only when both lag for
                // MODEMLINE_TIMEOUT does the test fail.
                while ((m_ComPort.DsrHolding != lineStatus) && (m_ComPort.CDHolding != lineStatus))
                {
                    duration = DateTime.Now.Subtract(startTime);
                    if (duration.TotalMilliseconds > MODEMLINE_TIMEOUT)
                    {
                        AppendLog(m_MsgTestDtrFailed);
                        return false;
                    }
                    if (m_UserCanceled) { return false; }
                }
            }
            // Both outputs are dropped only on success; an early return leaves them as last set,
            // and SerialTest closes and reopens the port afterwards anyway.
            m_ComPort.DtrEnable = m_ComPort.RtsEnable = false;
            return true;
        }

        /// <summary>
        /// Runs one case: applies the settings, writes testlen pattern bytes, waits for them to
        /// drain, reads the same count back and compares. Any failure is logged here, the port is
        /// closed and reopened for the next case, and false is returned; true means every byte
        /// matched.
        /// </summary>
        private bool WriteReadTest(int baudrate, Parity parity, int databits, StopBits stopbits)
        {
            m_ComPort.BaudRate = baudrate;
            m_ComPort.Parity = parity;
            m_ComPort.DataBits = databits;
            m_ComPort.StopBits = stopbits;
            m_ComPort.Handshake = Handshake.None;
            // DiscardNull stays at its default, false: Mono's SerialPort throws on setting it.
            m_ComPort.WriteTimeout = WAIT_TIMEOUT;
            // A short read timeout makes each Read return within a second, so the receive loop can
            // poll cancel and its own overall deadline.
            m_ComPort.ReadTimeout = 1000;
            
            int testlen;
            int actlen;
            int retrycount;
            bool skip;
            DateTime startTime;
            TimeSpan duration;

            // Bits on the wire per byte: one start bit, the data bits, an optional parity bit, and
            // one or two stop bits, with 1.5 counted as two.
            int nBitsPerByte = 1+m_ComPort.DataBits;
            if (m_ComPort.Parity != Parity.None) nBitsPerByte++;
            if (m_ComPort.StopBits != StopBits.One) nBitsPerByte += 2;
            else nBitsPerByte += 1;
            // About two seconds of line time, capped at MAXTESTLEN. For example, 9600 at 8N1 gives
            // 10 bits and 9600*2/10 = 1920 bytes; 115200 gives 23040, capped to 2048; 50 at 8N1
            // gives 10 bytes.
            testlen = Math.Min(m_ComPort.BaudRate * 2 / nBitsPerByte, MAXTESTLEN);

            try
            {
                skip = false;
                retrycount = 0;

                // Write loop: it retries after reopening the port, and stops once a write succeeds
                // or a failure is thrown.
                while (!skip)
                {
                    try
                    {
                        // Discarding both buffers keeps leftovers from an earlier case from
                        // shifting the bytes compared below.
                        m_ComPort.DiscardInBuffer();
                        m_ComPort.DiscardOutBuffer();
                        Thread.Sleep(20);
                        m_ComPort.Write(m_TestWriteData, 0, testlen);
                        skip = true;
                    }
                    catch (Exception ex)
                    {
                        // The first three failures reopen the port and retry; the fourth throws
                        // with the driver's message embedded.
                        if (++retrycount > 3)
                        {
                            throw new Exception(m_MsgWriteFailed.Replace("%ErrorMessage%", ex.Message));
                        }
                        m_ComPort.Dispose();
                        m_ComPort.Close();
                        Thread.Sleep(300);

                        // After reopening, every setting is reapplied, and the loop waits up to 5
                        // s for IsOpen before giving up.
                        startTime = DateTime.Now;
                        m_ComPort.Open();
                        m_ComPort.BaudRate = baudrate;
                        m_ComPort.Parity = parity;
                        m_ComPort.DataBits = databits;
                        m_ComPort.StopBits = stopbits;
                        m_ComPort.Handshake = Handshake.None;
                        // DiscardNull stays at its default, false: Mono's SerialPort throws on setting it.
                        m_ComPort.WriteTimeout = WAIT_TIMEOUT;
                        m_ComPort.ReadTimeout = 1000;
                        Thread.Sleep(100);
                        while (!m_ComPort.IsOpen)
                        {
                            duration = DateTime.Now.Subtract(startTime);
                            if (duration.TotalMilliseconds > 5000.0)
                            {
                                throw new Exception(m_MsgReopenComPortFailed.Replace("%ComPort%", m_PortName));
                            }
                            Thread.Sleep(100);
                        }
                    }
                    // Cancel is checked after each write attempt, whether it succeeded or not.
                    if (m_UserCanceled) return false;
                }

                // Waits for the driver's output queue to empty, then gives the echoed bytes two
                // more seconds to arrive, matching the roughly two seconds of line time that
                // testlen was sized for.
                while (m_ComPort.BytesToWrite > 0)
                {
                    Thread.Sleep(100);
                }
                Thread.Sleep(2000);

                actlen = 0;
                startTime = DateTime.Now;
                // Reads accumulate at offset actlen until testlen bytes have arrived. A read
                // timeout only means nothing came yet, so it is swallowed. The 20 s deadline
                // counts from the start of receiving, not from each read.
                while (actlen < testlen)
                {
                    try
                    {
                        actlen += m_ComPort.Read(m_TestReadData, actlen, testlen - actlen);
                    }
                    catch (TimeoutException)
                    { }
                    if (actlen >= testlen) break;
                    if (m_UserCanceled) return false;

                    duration = DateTime.Now.Subtract(startTime);
                    if (duration.TotalMilliseconds > WAIT_TIMEOUT)
                    {
                        throw new Exception(m_MsgReceiveDataTimeout);
                    }
                    Thread.Sleep(100);
                }
                // Keeps the low DataBits bits: 8 gives 0xFF, 7 gives 0x7F, and 5 gives 0x1F. The
                // pattern byte 121 (0x79) is then expected back as 0x19 at 5 data bits.
                byte mask = (byte)~(0xFF << m_ComPort.DataBits);
                for (int i = 0; i < testlen; i++)
                {
                    if ((m_TestWriteData[i] & mask) != m_TestReadData[i])
                    {
                        throw new Exception(m_MsgCompareDataFailed);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure ends here. After logging it, the port is closed and reopened so the
                // next case starts from a fresh state. A failed reopen goes only to SelnoviaLog,
                // and an exception from Open escapes to the caller's per-case catch in SerialTest.
                AppendLog(ex.Message);

                m_ComPort.Close();
                Thread.Sleep(400);
                m_ComPort.Open();
                Thread.Sleep(100);
                if (!m_ComPort.IsOpen)
                {
                    SelnoviaLog.WriteLog(MsgLevel.Error, m_MsgReopenComPortFailed.Replace("%ComPort%", m_PortName), this.ToString());
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Worker-thread body. It opens the port at 9600 8N1, runs the modem-line test, reopens the
        /// port and walks the full matrix, logging each case and then the totals. Whatever happens,
        /// it finally closes the port and restores the buttons on the UI thread.
        /// </summary>
        private void SerialTest()
        {
            try
            {
                int totalCase = 0;
                int passCase = 0;
                int failCase = 0;

                m_ComPort = new SerialPort(m_PortName, 9600, Parity.None, 8, StopBits.One);
                m_ComPort.Open();
                Thread.Sleep(100);
                // Failing to open ends the run before any case is counted; the outer catch logs
                // the message, and no summary is written.
                if (!m_ComPort.IsOpen)
                {
                    throw new Exception(m_MsgOpenComPortFailed.Replace("%ComPort%", m_PortName));
                }
                AppendLog(m_MsgOpenComPortSuccess.Replace("%ComPort%", m_PortName));
                if (!m_UserCanceled)
                {
                    AppendLog(m_MsgTestModemLine);
                    // A failed modem-line test is logged inside ModemLineTest but does not stop
                    // the data tests.
                    if (ModemLineTest())
                    {
                        AppendLog(m_MsgTestModemLinePass);
                    }
                    if (!m_UserCanceled)
                    {
                        // A close and reopen gives the data tests a freshly opened port after the
                        // line toggling.
                        m_ComPort.Close();
                        Thread.Sleep(400);
                        m_ComPort.Open();
                        Thread.Sleep(100);
                        if (!m_ComPort.IsOpen)
                        {
                            throw new Exception(m_MsgOpenComPortFailed.Replace("%ComPort%", m_PortName));
                        }

                        String msg;
                        bool isPass;
                        
                        foreach (StopBits stopbit in m_StopBits.Keys)
                        {
                            foreach (int databit in m_DataBits)
                            {
                                // Five data bits are not tried with two stop bits, and 1.5 stop
                                // bits are tried only with five. That leaves 4 + 3 + 1 = 8
                                // data/stop pairs, so an uncancelled run has 8 × 5 parities × 21
                                // rates = 840 cases.
                                if (databit == 5 && stopbit == StopBits.Two) continue;
                                if (stopbit == StopBits.OnePointFive && databit > 5) continue;
                                foreach (Parity parity in m_Paritys.Keys)
                                {
                                    foreach (int baudrate in m_BaudRates)
                                    {
                                        isPass = false;
                                        try
                                        {
                                            // Counted before the call, so a case that throws still
                                            // counts, and it is tallied as failed because isPass
                                            // stays false.
                                            totalCase++;
                                            isPass = WriteReadTest(baudrate, parity, databit, stopbit);
                                        }
                                        catch (Exception ex)
                                        {
                                            AppendLog(ex.Message);
                                        }

                                        // Negative alignment widths pad each value on the right,
                                        // which keeps the columns lined up in the fixed-width log
                                        // font.
                                        msg = m_MsgTestingCondition.Replace("%BaudRate%", String.Format("{0, -8}", baudrate));
                                        msg = msg.Replace("%Parity%", String.Format("{0, -6}", m_Paritys[parity]));
                                        msg = msg.Replace("%DataBits%", String.Format("{0, -2}", databit.ToString()));
                                        msg = msg.Replace("%StopBits%", String.Format("{0, -2}", m_StopBits[stopbit]));

                                        if (isPass)
                                        {
                                            msg = msg.Replace("%Result%", m_MsgResultPass);
                                            passCase++;
                                        }
                                        else
                                        {
                                            msg = msg.Replace("%Result%", m_MsgResultFailed);
                                            failCase++;
                                        }

                                        AppendLog(msg);
                                        // Cancel breaks out of each nesting level in turn, so the
                                        // run stops after the current case.
                                        if (m_UserCanceled) break;
                                    }

                                    if (m_UserCanceled) break;
                                }
                                if (m_UserCanceled) break;
                            }
                            if (m_UserCanceled) break;
                        }
                    }
                }
                // The summary is also written after a cancel or a failed modem-line test, counting
                // only the cases actually run.
                AppendLog(m_MsgAllDone);
                AppendLog(m_MsgTotalCaseCount.Replace("%TotalCase%", totalCase.ToString()));
                AppendLog(m_MsgPassCaseCount.Replace("%PassCase%", passCase.ToString()));
                AppendLog(m_MsgFailCaseCount.Replace("%FailCase%", failCase.ToString()));
            }
            catch (Exception ex)
            {
                AppendLog(ex.Message);
            }
            finally
            {
                // The pause after closing gives the driver time to release the port before it can
                // be opened again.
                if (m_ComPort != null)
                {
                    if (m_ComPort.IsOpen)
                    {
                        m_ComPort.Close();
                        Thread.Sleep(400);
                    }
                }
            }
            // These calls run on the worker thread, so they go through SetControl. Restoring
            // m_btExitText1 lets the form close again.
            m_TestThread = null;
            SetControl(this, new SetControlEventArgs(btExit, ControlAttributes.Text, m_btExitText1));
            SetControl(this, new SetControlEventArgs(btTest, ControlAttributes.Enabled, true));
            SetControl(this, new SetControlEventArgs(cbPort, ControlAttributes.Enabled, true));
        }

       #endregion      

        #region Control Event Members

        /// <summary>
        /// Starts a test run on a new background thread for the selected port.
        /// </summary>
        private void btTest_Click(object sender, EventArgs e)
        {
            if (cbPort.SelectedIndex == -1)
            {
                MessageBox.Show(m_MsgChooseComPortFirst);
                return;
            }

            // Controls are locked and Exit switches to its cancel text before the thread starts,
            // so a click during the run cancels instead of closing.
            SetControl(this, new SetControlEventArgs(btTest, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(cbPort, ControlAttributes.Enabled, false));
            SetControl(this, new SetControlEventArgs(btExit, ControlAttributes.Text, m_btExitText2));

            if (m_TestThread != null)
            {
                if (m_TestThread.ThreadState == ThreadState.Running) return;
            }

            m_UserCanceled = false;
            // The port name is read here on the UI thread, because SerialTest reads only
            // m_PortName.
            m_PortName = cbPort.SelectedItem.ToString();
            lbLog.Items.Clear();
            Thread testThread = new Thread(new ThreadStart(this.SerialTest));
            testThread.Name = "SimpleSerialTestThread";
            testThread.Start();

        }

        /// <summary>
        /// Closes the form when idle; during a run it only sets the cancel flag, and the worker
        /// restores the Exit text once it has stopped.
        /// </summary>
        private void btExit_Click(object sender, EventArgs e)
        {
            if (btExit.Text.Equals(m_btExitText1))
            {
                this.Close();
            }
            else
            {
                m_UserCanceled = true;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // btExit is the CancelButton, so its click asks to close; while a test runs it only
            // cancels the test, and the form stays until the test thread has finished with it.
            e.Cancel = !btExit.Text.Equals(m_btExitText1);
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Writes every log line as UTF-8 followed by CR LF to the file chosen in the dialog;
        /// success or the error text is shown in lbMessage.
        /// </summary>
        private void btSave_Click(object sender, EventArgs e)
        {
            if (this.saveFileDialog1.ShowDialog() == DialogResult.Cancel) return;

            Stream stream = null;
            try
            {
                stream = this.saveFileDialog1.OpenFile();
                stream.Seek(0, SeekOrigin.End);
                foreach (String item in this.lbLog.Items)
                {
                    byte[] buffer = Encoding.UTF8.GetBytes(item);
                    stream.Write(buffer, 0, buffer.Length);
                    stream.WriteByte(0x0D);
                    stream.WriteByte(0x0A);
                }
                this.lbMessage.Text = m_MsgLogFileSaved;
            }
            catch (Exception ex)
            {
                this.lbMessage.Text = ex.Message;
            }
            finally
            {
                // The stream is closed whether the writes succeeded or not.
                if (stream != null) stream.Close();
            }
 
        }

        /// <summary>
        /// lbLog is owner-drawn with variable item height, so each line's text is drawn here in
        /// black on the standard background.
        /// </summary>
        private void lbLog_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Draw the background of the ListBox control for each item.
            e.DrawBackground();
            // Draw the focus rectangle
            e.DrawFocusRectangle();

            // Index is negative when there is no item to draw, for example in an empty list.
            if (e.Index >= 0)
            {
                e.Graphics.DrawString(lbLog.Items[e.Index].ToString(), lbLog.Font, Brushes.Black, e.Bounds);
            }
        }

        /// <summary>
        /// Sizes each item to its text in the log font. HorizontalExtent only ever grows, to the
        /// widest line plus 20 pixels, so the horizontal scrollbar can reach the end of long lines.
        /// </summary>
        private void lbLog_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            SizeF stringSize = e.Graphics.MeasureString(lbLog.Items[e.Index].ToString(), lbLog.Font);
            e.ItemHeight = (int)stringSize.Height;
            e.ItemWidth = (int)stringSize.Width;
            if (e.ItemWidth > lbLog.HorizontalExtent)
            {
                lbLog.HorizontalExtent = e.ItemWidth + 20 ;
            }
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbPort;
        private System.Windows.Forms.ListBox lbLog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.Label lbMessage;
        private System.Windows.Forms.Button btSave;
        private System.Windows.Forms.CheckBox cbAutoScroll;
        private System.Windows.Forms.Button btTest;
        private System.Windows.Forms.Button btExit;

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
            this.label1.Location = new System.Drawing.Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(24, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "Port";
            // 
            // cbPort
            // 
            this.cbPort.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.cbPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPort.FormattingEnabled = true;
            this.cbPort.Location = new System.Drawing.Point(42, 11);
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
            this.lbLog.Location = new System.Drawing.Point(12, 39);
            this.lbLog.Name = "lbLog";
            this.lbLog.Size = new System.Drawing.Size(616, 255);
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
            this.lbMessage.Location = new System.Drawing.Point(294, 9);
            this.lbMessage.Name = "lbMessage";
            this.lbMessage.Size = new System.Drawing.Size(334, 23);
            this.lbMessage.TabIndex = 7;
            this.lbMessage.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btSave
            // 
            this.btSave.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btSave.AutoSize = true;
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
            this.btTest.AutoSize = true;
            this.btTest.Location = new System.Drawing.Point(472, 303);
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
            this.btExit.AutoSize = true;
            this.btExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btExit.Location = new System.Drawing.Point(553, 303);
            this.btExit.Name = "btExit";
            this.btExit.Size = new System.Drawing.Size(75, 23);
            this.btExit.TabIndex = 11;
            this.btExit.Text = "Exit";
            this.btExit.UseVisualStyleBackColor = true;
            this.btExit.Click += new System.EventHandler(this.btExit_Click);
            // 
            // SimpleSerialTestForm
            // 
            this.AcceptButton = this.btTest;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btExit;
            this.ClientSize = new System.Drawing.Size(640, 334);
            this.Controls.Add(this.btSave);
            this.Controls.Add(this.cbAutoScroll);
            this.Controls.Add(this.btTest);
            this.Controls.Add(this.btExit);
            this.Controls.Add(this.lbMessage);
            this.Controls.Add(this.lbLog);
            this.Controls.Add(this.cbPort);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(420, 135);
            this.Name = "SimpleSerialTestForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Simple Serial Test Tool";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion
	}
}
