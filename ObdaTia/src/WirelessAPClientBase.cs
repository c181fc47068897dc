/*
 * Provides shared behaviour for wireless devices. The constructor builds per-band channel tables
 * and bandwidth tables, keyed by "2.4G" and "5G". Fixed capability flags and virtual wireless
 * operations follow; the operations return null or 0 unless a subclass overrides them. The page
 * code builds tabs lazily from config objects that InitConfigData creates. InitConfigData must
 * therefore run before GetEthPortFormTabPage or the per-band getters, because the form arrays and
 * m_WirelessLanInfo stay null until it does. A site-survey request from the WLAN basic form runs a
 * query into m_WirelessAPListInfo, and on success the result is pushed back to that form.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using SelbeVex;

using JALBEBEXConfigUint16 = System.UInt16;
using JALBEBEXConfigUint32 = System.UInt32;
using JALBEBEXConfigByte = System.Byte;
using JALBEBEXConfigSByte = System.SByte;
using JALBEBEXConfigNew;
using ipxconfig;
using static System.Windows.Forms.LinkLabel;
using JALBEBEXConfigBase;

namespace ObdaTia
{
    /// <summary>
    /// Abstract, so only subclasses are created. Each instance fills its own channel and bandwidth
    /// tables in the constructor, so changing one device's tables does not affect another.
    /// </summary>
    public abstract class WirelessAPClientBase : DeviceBase
    {
        /// <summary>
        /// Maps a band key ("2.4G" or "5G") to that band's channel support table. ChannelTableList
        /// exposes it, and the same key strings appear in the WLAN tab captions built by
        /// GetWlanBandCaption.
        /// </summary>
        protected Hashtable m_ChTableList = new Hashtable();
        /// <summary>
        /// Keys are boxed int values 0 through 137, and values are boxed uint masks. Because
        /// Hashtable compares boxed keys with Equals, a lookup with a byte or uint key finds
        /// nothing; a reader must pass an int and unbox the value as uint.
        /// </summary>
        protected Hashtable m_Ch24GSupportTable = new Hashtable();
        /// <summary>
        /// Same layout as the 2.4G table but with int keys 0 through 183. A missing key returns
        /// null from the Hashtable indexer, so unboxing it as uint throws.
        /// </summary>
        protected Hashtable m_Ch5GSupportTable = new Hashtable();
        /// <summary>
        /// Pairs a bandwidth label with a numeric code. The 2.4G list holds three entries, with
        /// codes 0, 1 and 2.
        /// </summary>
        protected SelnoviaUnsortedList bdWd24GString = new SelnoviaUnsortedList();
        protected SelnoviaUnsortedList bdWd5GString = new SelnoviaUnsortedList();
        /// <summary>
        /// Maps the same band keys as m_ChTableList to the bandwidth lists; BandWidthTableList
        /// returns it.
        /// </summary>
        protected Hashtable m_BdTableList = new Hashtable();

        protected JALBEBEXConfigNew.DnsInfoV2 m_DnsInfos;

        /// <summary>
        /// One WLAN basic form per Ethernet port, sized to EthPortAmount in InitConfigData. Each
        /// slot stays null until its tab is first requested.
        /// </summary>
        protected WirelessInfoConfigForm   [] m_WlanBasicForm;
        /// <summary>
        /// A single WAN form, created only for port index 0 by GetEthPortFormTabPage.
        /// </summary>
        protected SingleWanConfigForm m_WanBasicForm;
        /// <summary>
        /// One WLAN band container per wireless band, indexed by band rather than by port, so every
        /// port that asks for a band tab gets the same form.
        /// </summary>
        protected WirelessLanConfigContainerForm[] m_WlanConfigurationForms;
        
        /// <summary>
        /// Plain stored value; nothing in this class reads or writes it.
        /// </summary>
        public byte BestChannel { get; set; }
        /// <summary>
        /// Starts as a fresh object rather than null, so callers can read its members before any
        /// scan reply has arrived.
        /// </summary>
        public JALBEBEXConfigNew.GetWLanSignalApMsg.ApRSSIDataInfo ScanedRSSIInfo { get; set; } = new JALBEBEXConfigNew.GetWLanSignalApMsg.ApRSSIDataInfo();

        public JALBEBEXConfigNew.GetMonitorApInfoMsg.MonitorInfo MonitorApStatus { get; set; } = new JALBEBEXConfigNew.GetMonitorApInfoMsg.MonitorInfo();
        public JALBEBEXConfigNew.StopWlanCapPkg.ResponseInfo AirPeekRemainInfo { get; set; } = new JALBEBEXConfigNew.StopWlanCapPkg.ResponseInfo();
        public JALBEBEXConfigNew.GetAirPeekStatusMsg.AirPeekStatus AirPeekStatus { get; set; } = new JALBEBEXConfigNew.GetAirPeekStatusMsg.AirPeekStatus();


        /// <summary>
        /// Fills both channel tables and both bandwidth lists and links them under the band keys.
        /// Hashtable.Add throws on a duplicate key, so each table is cleared first and every key
        /// appears only once.
        /// </summary>
        public WirelessAPClientBase()
        {
            // The table is new at this point, so Clear has no effect in the constructor. If these
            // lines are moved to a method that runs again, though, Clear is what keeps the
            // following Add calls from throwing on existing keys.
            m_Ch24GSupportTable.Clear();
            m_Ch24GSupportTable.Add(0, 0xFFF80000u);
            m_Ch24GSupportTable.Add(1, 0xFFF80000u);
            m_Ch24GSupportTable.Add(2, 0xFFF80000u);
            m_Ch24GSupportTable.Add(3, 0xFFF80000u);
            m_Ch24GSupportTable.Add(4, 0xFFE00000u);//4
            m_Ch24GSupportTable.Add(5, 0xFFF80000u);
            m_Ch24GSupportTable.Add(6, 0xFFF80000u);
            m_Ch24GSupportTable.Add(7, 0xFFF80000u);
            m_Ch24GSupportTable.Add(8, 0xFFF80000u);
            m_Ch24GSupportTable.Add(9, 0xFFF80000u);
            m_Ch24GSupportTable.Add(10, 0xFFF80000u);
            m_Ch24GSupportTable.Add(11, 0xFFF80000u);
            m_Ch24GSupportTable.Add(12, 0xFFF80000u);
            m_Ch24GSupportTable.Add(13, 0xFFF80000u);
            m_Ch24GSupportTable.Add(14, 0xFFF80000u);
            m_Ch24GSupportTable.Add(15, 0xFFF80000u);
            m_Ch24GSupportTable.Add(16, 0xFFF80000u);
            m_Ch24GSupportTable.Add(17, 0xFFF80000u);
            m_Ch24GSupportTable.Add(18, 0xFFF80000u);
            m_Ch24GSupportTable.Add(19, 0xFFF80000u);
            m_Ch24GSupportTable.Add(20, 0xFFF80000u);
            m_Ch24GSupportTable.Add(21, 0xFFF80000u);
            m_Ch24GSupportTable.Add(22, 0xFFF80000u);
            m_Ch24GSupportTable.Add(23, 0xFFF80000u);
            m_Ch24GSupportTable.Add(24, 0xFFF80000u);//24
            m_Ch24GSupportTable.Add(25, 0xFFFF0000u);
            m_Ch24GSupportTable.Add(26, 0xFFF80000u);
            m_Ch24GSupportTable.Add(27, 0xFFF80000u);
            m_Ch24GSupportTable.Add(28, 0xFFF80000u);
            m_Ch24GSupportTable.Add(29, 0xFFF80000u);
            m_Ch24GSupportTable.Add(30, 0xFFF80000u);
            m_Ch24GSupportTable.Add(31, 0xFFF80000u);
            m_Ch24GSupportTable.Add(32, 0xFFF80000u);
            m_Ch24GSupportTable.Add(33, 0xFFF80000u);
            m_Ch24GSupportTable.Add(34, 0xFFF80000u);
            m_Ch24GSupportTable.Add(35, 0xFFF80000u);
            m_Ch24GSupportTable.Add(36, 0xFFF80000u);
            m_Ch24GSupportTable.Add(37, 0xFFF80000u);
            m_Ch24GSupportTable.Add(38, 0xFFF80000u);
            m_Ch24GSupportTable.Add(39, 0xFFF80000u);
            m_Ch24GSupportTable.Add(40, 0xFFF80000u);
            m_Ch24GSupportTable.Add(41, 0xFFF80000u);
            m_Ch24GSupportTable.Add(42, 0xFFF80000u);
            m_Ch24GSupportTable.Add(43, 0xFFF80000u);
            m_Ch24GSupportTable.Add(44, 0xFFE00000u);//44
            m_Ch24GSupportTable.Add(45, 0xFFF80000u);
            m_Ch24GSupportTable.Add(46, 0xFFF80000u);
            m_Ch24GSupportTable.Add(47, 0xFFF80000u);
            m_Ch24GSupportTable.Add(48, 0xFFF80000u);
            m_Ch24GSupportTable.Add(49, 0xFFF80000u);
            m_Ch24GSupportTable.Add(50, 0xFFE00000u);
            m_Ch24GSupportTable.Add(51, 0xFFF80000u);
            m_Ch24GSupportTable.Add(52, 0xFFF80000u);
            m_Ch24GSupportTable.Add(53, 0xFFF80000u);
            m_Ch24GSupportTable.Add(54, 0xFFF80000u);
            m_Ch24GSupportTable.Add(55, 0xFFF80000u);
            m_Ch24GSupportTable.Add(56, 0xFFF80000u);
            m_Ch24GSupportTable.Add(57, 0xFFF80000u);
            m_Ch24GSupportTable.Add(58, 0xFFF80000u);
            m_Ch24GSupportTable.Add(59, 0xFFF80000u);
            m_Ch24GSupportTable.Add(60, 0xFFF80000u);
            m_Ch24GSupportTable.Add(61, 0xFFF80000u);
            m_Ch24GSupportTable.Add(62, 0xFFF80000u);
            m_Ch24GSupportTable.Add(63, 0xFFF80000u);
            m_Ch24GSupportTable.Add(64, 0xFFF80000u);//64
            m_Ch24GSupportTable.Add(65, 0xFFF80000u);
            m_Ch24GSupportTable.Add(66, 0xFFF80000u);
            m_Ch24GSupportTable.Add(67, 0xFFF80000u);
            m_Ch24GSupportTable.Add(68, 0xFFF80000u);
            m_Ch24GSupportTable.Add(69, 0xFFF80000u);
            m_Ch24GSupportTable.Add(70, 0xFFF80000u);
            m_Ch24GSupportTable.Add(71, 0xFFF80000u);
            m_Ch24GSupportTable.Add(72, 0xFFF80000u);
            m_Ch24GSupportTable.Add(73, 0xFFF80000u);
            m_Ch24GSupportTable.Add(74, 0xFFF80000u);
            m_Ch24GSupportTable.Add(75, 0xFFF80000u);
            m_Ch24GSupportTable.Add(76, 0xFFF80000u);
            m_Ch24GSupportTable.Add(77, 0xFFF80000u);
            m_Ch24GSupportTable.Add(78, 0xFFF80000u);
            m_Ch24GSupportTable.Add(79, 0xFFF80000u);
            m_Ch24GSupportTable.Add(80, 0xFFF80000u);
            m_Ch24GSupportTable.Add(81, 0xFFF80000u);
            m_Ch24GSupportTable.Add(82, 0xFFF80000u);
            m_Ch24GSupportTable.Add(83, 0xFFF80000u);
            m_Ch24GSupportTable.Add(84, 0xFFF80000u);//84
            m_Ch24GSupportTable.Add(85, 0xFFF80000u);
            m_Ch24GSupportTable.Add(86, 0xFFF80000u);
            m_Ch24GSupportTable.Add(87, 0xFFF80000u);
            m_Ch24GSupportTable.Add(88, 0xFFF80000u);
            m_Ch24GSupportTable.Add(89, 0xFFF80000u);
            m_Ch24GSupportTable.Add(90, 0xFFE00000u);
            m_Ch24GSupportTable.Add(91, 0xFFF80000u);
            m_Ch24GSupportTable.Add(92, 0xFFF80000u);
            m_Ch24GSupportTable.Add(93, 0xFFF80000u);
            m_Ch24GSupportTable.Add(94, 0xFFF80000u);
            m_Ch24GSupportTable.Add(95, 0xFFF80000u);
            m_Ch24GSupportTable.Add(96, 0xFFE00000u);
            m_Ch24GSupportTable.Add(97, 0xFFF80000u);
            m_Ch24GSupportTable.Add(98, 0xFFF80000u);
            m_Ch24GSupportTable.Add(99, 0xFFF80000u);
            m_Ch24GSupportTable.Add(100, 0xFFF80000u);
            m_Ch24GSupportTable.Add(101, 0xFFF80000u);
            m_Ch24GSupportTable.Add(102, 0xFFF80000u);
            m_Ch24GSupportTable.Add(103, 0xFFF80000u);
            m_Ch24GSupportTable.Add(104, 0xFFF80000u);
            m_Ch24GSupportTable.Add(105, 0xFFF80000u);
            m_Ch24GSupportTable.Add(106, 0xFFF80000u);
            m_Ch24GSupportTable.Add(107, 0xFFF80000u);
            m_Ch24GSupportTable.Add(108, 0xFFF80000u);
            m_Ch24GSupportTable.Add(109, 0xFFF80000u);
            m_Ch24GSupportTable.Add(110, 0xFFF80000u);
            m_Ch24GSupportTable.Add(111, 0xFFF80000u);
            m_Ch24GSupportTable.Add(112, 0xFFF80000u);
            m_Ch24GSupportTable.Add(113, 0xFFF80000u);
            m_Ch24GSupportTable.Add(114, 0xFFF80000u);
            m_Ch24GSupportTable.Add(115, 0xFFF80000u);
            m_Ch24GSupportTable.Add(116, 0xFFF80000u);
            m_Ch24GSupportTable.Add(117, 0xFFF80000u);
            m_Ch24GSupportTable.Add(118, 0xFFF80000u);
            m_Ch24GSupportTable.Add(119, 0xFFF80000u);
            m_Ch24GSupportTable.Add(120, 0xFFF80000u);
            m_Ch24GSupportTable.Add(121, 0xFFF80000u);
            m_Ch24GSupportTable.Add(122, 0xFFF80000u);
            m_Ch24GSupportTable.Add(123, 0xFFF80000u);
            m_Ch24GSupportTable.Add(124, 0xFFF80000u);
            m_Ch24GSupportTable.Add(125, 0xFFF80000u);
            m_Ch24GSupportTable.Add(126, 0xFFF80000u);
            m_Ch24GSupportTable.Add(127, 0xFFF80000u);
            m_Ch24GSupportTable.Add(128, 0xFFF80000u);
            m_Ch24GSupportTable.Add(129, 0xFFF80000u);
            m_Ch24GSupportTable.Add(130, 0xFFF80000u);
            m_Ch24GSupportTable.Add(131, 0xFFF80000u);
            m_Ch24GSupportTable.Add(132, 0xFFF80000u);
            m_Ch24GSupportTable.Add(133, 0xFFF80000u);
            m_Ch24GSupportTable.Add(134, 0xFFF80000u);
            m_Ch24GSupportTable.Add(135, 0xFFF80000u);
            m_Ch24GSupportTable.Add(136, 0xFFE00000u);
            m_Ch24GSupportTable.Add(137, 0xFFF80000u);

            // The 5G masks differ much more from one key to the next than the 2.4G ones. Callers
            // must therefore look up the exact int key rather than assume a common value.
            m_Ch5GSupportTable.Clear();
            m_Ch5GSupportTable.Add(0, 0xAA000000u);
            m_Ch5GSupportTable.Add(1, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(2, 0xAA000000u);
            m_Ch5GSupportTable.Add(3, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(4, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(5, 0xAA000000u);
            m_Ch5GSupportTable.Add(6, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(7, 0xAA000000u);
            m_Ch5GSupportTable.Add(8, 0xAA000000u);
            m_Ch5GSupportTable.Add(9, 0xAA000000u);
            m_Ch5GSupportTable.Add(10, 0xAA000000u);
            m_Ch5GSupportTable.Add(11, 0xAA000000u);
            m_Ch5GSupportTable.Add(12, 0xAA000000u);
            m_Ch5GSupportTable.Add(13, 0xAA000000u);
            m_Ch5GSupportTable.Add(14, 0xAA000000u);
            m_Ch5GSupportTable.Add(15, 0xAA000000u);
            m_Ch5GSupportTable.Add(16, 0xAA000000u);
            m_Ch5GSupportTable.Add(17, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(18, 0xAA000000u);
            m_Ch5GSupportTable.Add(19, 0x1E0u);//19
            m_Ch5GSupportTable.Add(20, 0xAA000000u);
            m_Ch5GSupportTable.Add(21, 0xAA000000u);
            m_Ch5GSupportTable.Add(22, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(23, 0xAA000000u);
            m_Ch5GSupportTable.Add(24, 0xAA000000u);
            m_Ch5GSupportTable.Add(25, 0xABFFFE00u);
            m_Ch5GSupportTable.Add(26, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(27, 0xAA000000u);
            m_Ch5GSupportTable.Add(28, 0xAA000000u);
            m_Ch5GSupportTable.Add(29, 0xAA000000u);
            m_Ch5GSupportTable.Add(30, 0xAA000000u);
            m_Ch5GSupportTable.Add(31, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(32, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(33, 0xAA000000u);
            m_Ch5GSupportTable.Add(34, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(35, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(36, 0xAA000000u);//36
            m_Ch5GSupportTable.Add(37, 0xAA000000u);
            m_Ch5GSupportTable.Add(38, 0xAA000000u);
            m_Ch5GSupportTable.Add(39, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(40, 0xAA000000u);
            m_Ch5GSupportTable.Add(41, 0xAA000000u);
            m_Ch5GSupportTable.Add(42, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(43, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(44, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(45, 0xAA000000u);
            m_Ch5GSupportTable.Add(46, 0xAA000000u);
            m_Ch5GSupportTable.Add(47, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(48, 0xAA000000u);
            m_Ch5GSupportTable.Add(49, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(50, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(51, 0xAA000000u);
            m_Ch5GSupportTable.Add(52, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(53, 0xAA000000u);
            m_Ch5GSupportTable.Add(54, 0xAA000000u);
            m_Ch5GSupportTable.Add(55, 0xAA000000u);
            m_Ch5GSupportTable.Add(56, 0xAA000000u);
            m_Ch5GSupportTable.Add(57, 0xAA000000u);
            m_Ch5GSupportTable.Add(58, 0xAA000000u);
            m_Ch5GSupportTable.Add(59, 0xAA000000u);
            m_Ch5GSupportTable.Add(60, 0xAA000000u);
            m_Ch5GSupportTable.Add(61, 0xAA000000u);
            m_Ch5GSupportTable.Add(62, 0xAA000000u);
            m_Ch5GSupportTable.Add(63, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(64, 0xAA000000u);
            m_Ch5GSupportTable.Add(65, 0x1E0u);
            m_Ch5GSupportTable.Add(66, 0xAA000000u);
            m_Ch5GSupportTable.Add(67, 0xAA000000u);
            m_Ch5GSupportTable.Add(68, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(69, 0xAA000000u);
            m_Ch5GSupportTable.Add(70, 0xAA000000u);
            m_Ch5GSupportTable.Add(71, 0xABFFFE00u);
            m_Ch5GSupportTable.Add(72, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(73, 0xAA000000u);
            m_Ch5GSupportTable.Add(74, 0xAA000000u);
            m_Ch5GSupportTable.Add(75, 0xAA000000u);
            m_Ch5GSupportTable.Add(76, 0xAA000000u);
            m_Ch5GSupportTable.Add(77, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(78, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(79, 0xAA000000u);
            m_Ch5GSupportTable.Add(80, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(81, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(82, 0xAA000000u);
            m_Ch5GSupportTable.Add(83, 0xAA000000u);
            m_Ch5GSupportTable.Add(84, 0xAA000000u);
            m_Ch5GSupportTable.Add(85, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(86, 0xAA000000u);
            m_Ch5GSupportTable.Add(87, 0xAA000000u);
            m_Ch5GSupportTable.Add(88, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(89, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(90, 0xAA0001F0u);
            m_Ch5GSupportTable.Add(91, 0xAA000000u);
            m_Ch5GSupportTable.Add(92, 0x8A000000u);
            m_Ch5GSupportTable.Add(93, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(94, 0x8A000000u);
            m_Ch5GSupportTable.Add(95, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(96, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(97, 0x8A000000u);
            m_Ch5GSupportTable.Add(98, 0x8A000140u);
            m_Ch5GSupportTable.Add(99, 0x8A000000u);
            m_Ch5GSupportTable.Add(100, 0x8A000000u);
            m_Ch5GSupportTable.Add(101, 0x8A000000u);
            m_Ch5GSupportTable.Add(102, 0x8A000000u);
            m_Ch5GSupportTable.Add(103, 0x8A000000u);
            m_Ch5GSupportTable.Add(104, 0x8A000000u);
            m_Ch5GSupportTable.Add(105, 0x8A000000u);
            m_Ch5GSupportTable.Add(106, 0x8A000000u);
            m_Ch5GSupportTable.Add(107, 0x8A000000u);
            m_Ch5GSupportTable.Add(108, 0x8A000000u);
            m_Ch5GSupportTable.Add(109, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(110, 0x8A000000u);
            m_Ch5GSupportTable.Add(111, 0x1E0u);
            m_Ch5GSupportTable.Add(112, 0x8A000000u);
            m_Ch5GSupportTable.Add(113, 0x8A000000u);
            m_Ch5GSupportTable.Add(114, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(115, 0x8A000000u);
            m_Ch5GSupportTable.Add(116, 0x8A000000u);
            m_Ch5GSupportTable.Add(117, 0xABFFFE00u);
            m_Ch5GSupportTable.Add(118, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(119, 0x8A000000u);
            m_Ch5GSupportTable.Add(120, 0x8A000000u);
            m_Ch5GSupportTable.Add(121, 0x8A000000u);
            m_Ch5GSupportTable.Add(122, 0x8A000000u);
            m_Ch5GSupportTable.Add(123, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(124, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(125, 0x8A000000u);
            m_Ch5GSupportTable.Add(126, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(127, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(128, 0x8A000000u);
            m_Ch5GSupportTable.Add(129, 0x8A000000u);
            m_Ch5GSupportTable.Add(130, 0x8A000000u);
            m_Ch5GSupportTable.Add(131, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(132, 0x8A000000u);
            m_Ch5GSupportTable.Add(133, 0x8A000000u);
            m_Ch5GSupportTable.Add(134, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(135, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(136, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(137, 0x8A000000u);
            m_Ch5GSupportTable.Add(138, 0x8A000000u);
            m_Ch5GSupportTable.Add(139, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(140, 0x8A000000u);
            m_Ch5GSupportTable.Add(141, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(142, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(143, 0x8A000000u);
            m_Ch5GSupportTable.Add(144, 0x8A000140u);
            m_Ch5GSupportTable.Add(145, 0x8A000000u);
            m_Ch5GSupportTable.Add(146, 0x8A000000u);
            m_Ch5GSupportTable.Add(147, 0x8A000000u);
            m_Ch5GSupportTable.Add(148, 0x8A000000u);
            m_Ch5GSupportTable.Add(149, 0x8A000000u);
            m_Ch5GSupportTable.Add(150, 0x8A000000u);
            m_Ch5GSupportTable.Add(151, 0x8A000000u);
            m_Ch5GSupportTable.Add(152, 0x8A000000u);
            m_Ch5GSupportTable.Add(153, 0x8A000000u);
            m_Ch5GSupportTable.Add(154, 0x8A000000u);
            m_Ch5GSupportTable.Add(155, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(156, 0x8A000000u);
            m_Ch5GSupportTable.Add(157, 0x1E0u);
            m_Ch5GSupportTable.Add(158, 0x8A000000u);
            m_Ch5GSupportTable.Add(159, 0x8A000000u);
            m_Ch5GSupportTable.Add(160, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(161, 0x8A000000u);
            m_Ch5GSupportTable.Add(162, 0x8A000000u);
            m_Ch5GSupportTable.Add(163, 0xABFFFE00u);
            m_Ch5GSupportTable.Add(164, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(165, 0x8A000000u);
            m_Ch5GSupportTable.Add(166, 0x8A000000u);
            m_Ch5GSupportTable.Add(167, 0x8A000000u);
            m_Ch5GSupportTable.Add(168, 0x8A000000u);
            m_Ch5GSupportTable.Add(169, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(170, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(171, 0x8A000000u);
            m_Ch5GSupportTable.Add(172, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(173, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(174, 0x8A000000u);
            m_Ch5GSupportTable.Add(175, 0x8A000000u);
            m_Ch5GSupportTable.Add(176, 0x8A000000u);
            m_Ch5GSupportTable.Add(177, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(178, 0x8A000000u);
            m_Ch5GSupportTable.Add(179, 0x8A000000u);
            m_Ch5GSupportTable.Add(180, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(181, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(182, 0x8A0001E0u);
            m_Ch5GSupportTable.Add(183, 0x8A000000u);

            // Both band tables are stored by reference, so later edits to m_Ch24GSupportTable or
            // m_Ch5GSupportTable show through ChannelTableList.
            m_ChTableList.Clear();

            m_ChTableList.Add("2.4G", m_Ch24GSupportTable);
            m_ChTableList.Add("5G", m_Ch5GSupportTable);

            // The 2.4G list is cleared before filling; the 5G list below is filled as created.
            bdWd24GString.Clear();
            bdWd24GString.Add("11b/g - Non-HT(Legacy)",0);
            bdWd24GString.Add("11n - HT20", 1);
            bdWd24GString.Add("11n - HT40", 2);

            // Codes 0, 1, 2 and 5 are used, so a consumer must not assume the codes run without
            // gaps or equal the entry's position.
            bdWd5GString.Add("11a - Non-HT(Legacy)", 0);
            bdWd5GString.Add("11n - HT20", 1);
            bdWd5GString.Add("11n - HT40", 2);
            bdWd5GString.Add("11ac - VHT80", 5);

            // Both lists are stored by reference under the same keys as m_ChTableList, so a caller
            // can use one band key to reach both tables.
            m_BdTableList.Clear();
            m_BdTableList.Add("2.4G", bdWd24GString);
            m_BdTableList.Add("5G", bdWd5GString);
        }

        /// <summary>
        /// Returns the live table rather than a copy, so a caller that modifies it changes what
        /// this device reports afterwards.
        /// </summary>
        public override Hashtable ChannelTableList
        {
            get
            {
                return this.m_ChTableList;
            }
        }

        /// <summary>
        /// Also returns the live table; each value is one of the two bandwidth lists built in the
        /// constructor.
        /// </summary>
        public override Hashtable BandWidthTableList
        {
            get
            {
                return this.m_BdTableList;
            }
        }

        /// <summary>
        /// Fixed answers for this device family. Each one is an override, so a subclass can change
        /// any flag individually.
        /// </summary>
        public override bool SupportVirtualCOM { get { return false; } }
        public override bool SupportUSDG { get { return false; } }
        public override bool SupportRVCOM { get { return false; } }
        public override bool SupportConfigSync { get { return true; } }
        public override bool SupportComPortTypeSetting { get { return false; } }
        public override bool SupportRestoreDefault { get { return true; } }
        public override bool SupportExportSerialConfig { get { return false; } }
        public override bool SupportSystemForm { get { return false; } }
        public override bool SupportWebConfig { get { return true; } }
        public override bool SupportWanWebConfig { get { return true; } }
        public override bool SupportDhcp { get { return true; } }
        public override bool SupportDhcpTimeout { get { return false; } }

        public override bool SupportDns { get { return false; } }
        public override bool SupportFirmwareUpdate { get { return true; } }
        public override bool SupportLock { get { return false; } }
        public override bool SupportIPv6 { get { return true; } }
        public override bool SupportFavorite { get { return true; } }
        public override bool SupportLocate { get { return false; } }

        /// <summary>
        /// Declared here and false in this class, so GetSSID, GetBSSID and GetChannel return empty
        /// or 0 unless a subclass overrides this to true.
        /// </summary>
        public virtual bool SupportWirelessConfig { get { return false; } }
        public override bool SupportMultiWirelessAPAutoChannel { get { return false; } }
        public override bool SupportApSignalStrengthMonitor { get { return false; } }
        public override bool SupportAirPeek { get { return false; } }
        public override bool SupportGroupBackupRestoreConfiguration { get { return false; } }

        /// <summary>
        /// 30 * 1000 gives 30000, a fixed value not taken from configuration.
        /// </summary>
        public override uint TcpRecvTimeout
        {
            get
            {
                return 30 * 1000;
            }
        }

        /// <summary>
        /// Static, so LoadLanguage changes the caption for every instance at once. The tab lookup
        /// compares against this current value.
        /// </summary>
        protected static string m_TabWlanBasicCaption = "WLAN Basic";
        protected static string m_TabWlanAuthenticationCaption = "WLAN Authentication";
        protected static string m_TabWlanAdvancedCaption = "WLAN Advanced";

        /// <summary>
        /// Created lazily. Assigning null through the setter is allowed: the next get replaces it
        /// with a new empty dictionary, so readers never see null from this property.
        /// </summary>
        public IDictionary<uint, ushort> FactorTable {
            get {
                if (m_factor_table == null) {
                    m_factor_table = new Dictionary<uint, ushort>();
                }
                return m_factor_table;
            }
            set {
                m_factor_table = value;
            }
        }

        /// <summary>
        /// Plain flag with no logic here. Whatever code handles the scan reply sets it, and other
        /// code reads it.
        /// </summary>
        public bool ScanSignalReply { get; set; }

        public bool BackupReply { get; set; }

        public bool ResotreReply { get; set; }

        protected IDictionary<uint, ushort> m_factor_table;
        /// <summary>
        /// Same lazy pattern as FactorTable: any read after a null assignment returns a new empty
        /// dictionary keyed by MACAddress.
        /// </summary>
        public IDictionary<MACAddress, sbyte> ScanTable {
            get {
                if (m_scan_table == null) {
                    m_scan_table = new Dictionary<MACAddress, sbyte>();
                }
                return m_scan_table;
            }
            set {
                m_scan_table = value;
            }
        }
        protected IDictionary<MACAddress, sbyte> m_scan_table;

        /// <summary>
        /// Returns string.Empty in two cases: when wireless config is unsupported, or when the
        /// band's info object is null. The &amp;&amp; short-circuits, so m_WirelessLanInfo is not
        /// touched when SupportWirelessConfig is false. If the check passes, though,
        /// m_WirelessLanInfo must already exist and band must be within its length, or the lookup
        /// throws.
        /// </summary>
        public virtual string GetSSID(EnumWirelessBand band)
        {
            if (this.SupportWirelessConfig && this.m_WirelessLanInfo[(int)band] != null)
            {
                return this.m_WirelessLanInfo[(int)band].SSID;
            }
            return string.Empty;
        }
        /// <summary>
        /// Same guards and empty-string fallback as GetSSID, but reads BSSID.
        /// </summary>
        public virtual string GetBSSID(EnumWirelessBand band) {
            if (this.SupportWirelessConfig && this.m_WirelessLanInfo[(int)band] != null) {
                return this.m_WirelessLanInfo[(int)band].BSSID;
            }
            return string.Empty;
        }
        /// <summary>
        /// Takes an int band rather than the enum. Returns 0 when wireless config is unsupported or
        /// the band's info is null; an index of WirelessBandAmount or more throws.
        /// </summary>
        public virtual uint GetChannel(int band) {
            if (!this.SupportWirelessConfig || this.m_WirelessLanInfo[band] == null) {
                return 0;
            }
            // Only BAND_2GHz reads the 2.4G capability. Every other band value, including any
            // unexpected one, falls to the 5G capability.
            if (band == (int)EnumWirelessBand.BAND_2GHz) {
                return this.m_WirelessLanInfo[band].Channel2GCapability;
            } else { 
                return this.m_WirelessLanInfo[band].Channel5GCapability;
            }
        }
        /// <summary>
        /// Created in InitConfigData with one entry per wireless band, and each entry is also added
        /// to m_ConfigData. It stays null before that.
        /// </summary>
        protected JALBEBEXConfigNew.WirelessLanInfo[] m_WirelessLanInfo;
        /// <summary>
        /// This and the async methods below return null here. A caller must check for null, since
        /// on a device that doesn't override them there is no command to wait on.
        /// </summary>
        public virtual SelnoviaCommandInfo AsyncGetWLanChannelFactor(EnumWirelessBand band)
        {
            return null;
        }

        public virtual SelnoviaCommandInfo AsyncGetWLanScan(EnumWirelessBand band)
        {
            return null;
        }

        /// <summary>
        /// Returns 0 here and ignores both arguments.
        /// </summary>
        public virtual byte SetWLanChannel(
            IList<byte> best3_channel, EnumWirelessBand band)
        {
            return 0;
        }

        public virtual SelnoviaCommandInfo AsyncSetWLanWifiUp()
        {
            return null;
        }


        public virtual SelnoviaCommandInfo AsyncScanWLanSignalApMSG(
            JALBEBEXConfigNew.ScanWLanSignalApMsg.FtpInformation ftp_info)
        {
            return null;
        }

        public virtual SelnoviaCommandInfo AsyncSetSignalApMSG(
            IList<JALBEBEXConfigNew.SetSignalApMsg.ApInfo> monitor_ap_list,DateTime start_time)
        {
            return null;
        }

        public virtual SelnoviaCommandInfo AsyncStopSignalApMSG()
        {
            return null;
        }


        public virtual SelnoviaCommandInfo AsyncGetWLanSignalApMSG(
            int ap_index, JALBEBEXConfigUint16 rssi_idx_begin, JALBEBEXConfigUint16 rssi_idx_end)
        {
            return null;
        }
        //Get information whether the AP have been configured the monitor function,
        //and get the AP scanning result by ScanedRSSIInfo once the Set signal AP message
        //configuration has already been completed.
        public virtual SelnoviaCommandInfo AsyncGetMonitorApInfoMsg()
        {
            return null;
        }

        public virtual SelnoviaCommandInfo AsyncStartWlanCapPak(
            JALBEBEXConfigNew.StartWlanCapPkg.CapPacketParam cap_packet_param,
            JALBEBEXConfigNew.StartWlanCapPkg.FtpInformation ftp_info)
        {
            return null;
        }

        public virtual SelnoviaCommandInfo AsyncStopWlanCapPak()
        {
            return null;
        }
            
        public virtual SelnoviaCommandInfo AsyncGetAirPeekStatusMsg()
        {
            return null;
        }

        public virtual SelnoviaCommandInfo AsyncBackupConfiguration(
            JALBEBEXConfigNew.WirelessConfigBackupRestore.FtpInformation ftp_info)
        {
            return null;
        }

        public virtual SelnoviaCommandInfo AsyncRestoreConfiguration(
            JALBEBEXConfigNew.WirelessConfigBackupRestore.FtpInformation ftp_info,
            JALBEBEXConfigNew.WirelessConfigBackupRestore.RestoreData restore_data)
        {
            return null;
        }

        /// <summary>
        /// Does nothing here, so it returns at once whatever handle or command id it gets.
        /// </summary>
        public virtual void WaitForReply(SelnoviaCommandInfo command_handle, ushort command_id)
        {
            
        }

        #region Pages
        /// <summary>
        /// Client-side WLAN settings shown on the WLAN basic page, and the access points its site
        /// survey finds (kept outside m_ConfigData, filled on demand).
        /// </summary>
        protected WirelessInfoV2 m_WirelessInfo;
        /// <summary>
        /// Created in InitConfigData but, unlike the other info objects, not added to m_ConfigData.
        /// HandleRequestSiteSurvey fills it through a query.
        /// </summary>
        protected AccessPointListInfoV2 m_WirelessAPListInfo;
        /// <summary>Caption of each band's WLAN tab; %Band% is the band's key in ChannelTableList.</summary>
        protected static string m_TabWlanBandCaption = "WLAN %Band%";

        /// <summary>
        /// Replaces the static captions from the "DeviceBaseWLAN" language node after the base
        /// captions load. Tabs already built keep the captions they were given, so a later lookup
        /// by a changed caption will not match them.
        /// </summary>
        protected override void LoadLanguage()
        {
            base.LoadLanguage();
            // Only the basic and band captions are read here; the authentication and advanced
            // captions keep their initial values.
            SelnoviaDataNode languageDataNode = SelnoviaLanguage.GetDataNode("DeviceBaseWLAN");
            m_TabWlanBasicCaption = languageDataNode["TabWlanBasicCaption"].GetString(m_TabWlanBasicCaption);
            m_TabWlanBandCaption = languageDataNode["TabWlanBandCaption"].GetString(m_TabWlanBandCaption);
        }

        /// <summary>
        /// Example: with the default "WLAN %Band%", BAND_2GHz gives "WLAN 2.4G" and any other band
        /// value gives "WLAN 5G". These strings are what GetEthPortFormTabPage matches tabs
        /// against.
        /// </summary>
        protected string GetWlanBandCaption(int band)
        {
            return m_TabWlanBandCaption.Replace("%Band%", band == (int)EnumWirelessBand.BAND_2GHz ? "2.4G" : "5G");
        }

        /// <summary>
        /// The Ethernet port's container: the WAN page, the WLAN basic page with its site survey,
        /// and one WLAN tab (basic and security) per wireless band.
        /// </summary>
        public override ConfigDataBaseForm GetEthPortForm(int index)
        {
            // Returns null, rather than throwing, when forms are locked or the index is out of
            // range.
            if (FormLocked || index < 0 || index >= EthPortAmount)
                return null;

            // The container is built once per port index and cached. Later calls return the same
            // form, with the tabs fixed from the first call.
            if (m_SingleEthPortForms[index] == null)
            {
                SingleEthernetConfigContainerForm form = new SingleEthernetConfigContainerForm(this);
                form.AddTabPage(m_TabEthPortBasicCaption);
                form.AddTabPage(m_TabWlanBasicCaption);
                // Tab order is Ethernet basic, WLAN basic, then one tab per band in band order;
                // the captions here must match the ones checked in GetEthPortFormTabPage.
                for (int band = 0; band < WirelessBandAmount; band++)
                    form.AddTabPage(GetWlanBandCaption(band));
                m_SingleEthPortForms[index] = form;
                // The form is cached before SetFormData runs, so if SetFormData requests pages for
                // this port, GetEthPortForm returns this form instead of building a second one.
                form.SetFormData(index);
            }
            return m_SingleEthPortForms[index];
        }

        /// <summary>
        /// Chooses a page by caption, checking in order: WAN basic for port 0, then WLAN basic,
        /// then each band caption, and finally the base class. If two captions are equal after
        /// translation, the earlier branch wins. Each page is created on first request, given its
        /// data, and added to m_ConfigForms once.
        /// </summary>
        public override ConfigDataBaseForm GetEthPortFormTabPage(string caption, int index)
        {
            // Only port 0 gets the WAN page. For example, the Ethernet basic caption with index 1
            // skips this branch and the WLAN checks, and is passed to the base class.
            if (caption == m_TabEthPortBasicCaption && index == 0)
            {
                if (m_WanBasicForm == null)
                {
                    m_WanBasicForm = new SingleWanConfigForm(this);
                    m_WanBasicForm.SetFormData(m_SysInfo, m_EthInfos, null, index);
                    m_ConfigForms.Add(m_WanBasicForm);
                }
                return m_WanBasicForm;
            }
            // m_WlanBasicForm must already be allocated by InitConfigData, and index must be below
            // EthPortAmount, or the array access throws.
            if (caption == m_TabWlanBasicCaption)
            {
                if (m_WlanBasicForm[index] == null)
                {
                    m_WlanBasicForm[index] = new WirelessInfoConfigForm(this);
                    m_WlanBasicForm[index].SetFormData(m_WirelessInfo, index);
                    // The handler is attached only when the form is created, so each form raises
                    // one site-survey request per refresh.
                    m_WlanBasicForm[index].RefreshSiteSurvey += new NumericEventHandler(HandleRequestSiteSurvey);
                    m_ConfigForms.Add(m_WlanBasicForm[index]);
                }
                return m_WlanBasicForm[index];
            }
            // The caption is built again for each band on every call. A tab built before
            // LoadLanguage changed the band caption will therefore not be found here.
            for (int band = 0; band < WirelessBandAmount; band++)
            {
                if (caption == GetWlanBandCaption(band))
                {
                    if (m_WlanConfigurationForms[band] == null)
                    {
                        m_WlanConfigurationForms[band] = new WirelessLanConfigContainerForm(this);
                        m_WlanConfigurationForms[band].SetFormData(m_WirelessLanInfo[band], band);
                        m_ConfigForms.Add(m_WlanConfigurationForms[band]);
                    }
                    return m_WlanConfigurationForms[band];
                }
            }
            // Captions not matched above, such as other Ethernet pages, go to the base class.
            return base.GetEthPortFormTabPage(caption, index);
        }

        /// <summary>
        /// Calls the base version first, then adds the Ethernet, port monitor, WLAN basic and
        /// per-band WLAN info objects to m_ConfigData in that order. It then allocates the form
        /// arrays that the tab lookups index into.
        /// </summary>
        protected override void InitConfigData()
        {
            base.InitConfigData();
            // The Ethernet info gets EthPortAmount entries, and the monitor info below gets
            // ComPortAmount entries. Both counts must already hold the device's values when this
            // runs.
            m_EthInfos = new EthernetBaseInfoV2((uint)EthPortAmount);
            m_ConfigData.Add(m_EthInfos);
            m_MonitorInfos = new PortMonitorInfoV2((uint)ComPortAmount);
            m_ConfigData.Add(m_MonitorInfos);
            m_WirelessInfo = new WirelessInfoV2();
            m_ConfigData.Add(m_WirelessInfo);
            // Left out of m_ConfigData; it is filled only by the site-survey query.
            m_WirelessAPListInfo = new AccessPointListInfoV2();

            // One info object per band, each built with its band index. The new array replaces any
            // earlier one, and with it any references that GetSSID, GetChannel or the band forms
            // would read.
            m_WirelessLanInfo = new WirelessLanInfo[WirelessBandAmount];
            for (int band = 0; band < WirelessBandAmount; band++)
            {
                m_WirelessLanInfo[band] = new WirelessLanInfo(band);
                m_ConfigData.Add(m_WirelessLanInfo[band]);
            }
            // New empty arrays are made on each call. Calling InitConfigData again therefore
            // discards the cached WLAN forms, and the next tab request builds new ones.
            m_WlanBasicForm = new WirelessInfoConfigForm[EthPortAmount];
            m_WlanConfigurationForms = new WirelessLanConfigContainerForm[WirelessBandAmount];
        }

        /// <summary>
        /// e.NumericValue is the port index the form was built with, and it selects which WLAN
        /// basic form receives the result.
        /// </summary>
        private void HandleRequestSiteSurvey(object sender, NumericEventArgs e)
        {
            // The query runs first, and it runs even when the form slot is empty. The list is
            // pushed only when the query reports success and the form for that port still exists;
            // if the query fails, the form keeps its old list.
            if (OnRequestQuery(m_WirelessAPListInfo, (ushort)WirelessOperationType.SITE_SURVEY_REQUEST, -1)
                && m_WlanBasicForm[e.NumericValue] != null)
            {
                m_WlanBasicForm[e.NumericValue].OnSiteSurveyListRefreshed(m_WirelessAPListInfo);
            }
        }
        #endregion
    }
}
