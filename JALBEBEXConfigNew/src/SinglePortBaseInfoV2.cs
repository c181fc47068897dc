/*
 * Holds one serial port's settings and converts them between three forms: readable text under
 * "portN"-prefixed keys in a device-settings node, raw numbers under field-named keys in a
 * port-settings node, and a big-endian binary record. ParseDataBlob fills everything from the
 * device's record, including the capability flags and the baud and buffer limits, which have no
 * setters; GetUpdateDataBlob writes a shorter record with a different field order.
 * ImportDeviceSetting checks the baud rate against the parsed limits, so a parse should come
 * first. Imports and every public setter mark the object dirty; the node export methods leave that
 * state unchanged.
 */
namespace JALBEBEXConfigNew
{
    using SelbeVex;
    using JALBEBEXConfigBase;
    using System;

    public class SinglePortBaseInfoV2 : ConfigDataBase
    {
        private uint m_Baudrate;
        /// <summary>
        /// Starts at 1, like m_BufferingModeFlag below; m_BufferingModeFlag is changed only by
        /// parsing a record with MessageVersion 0x110 or higher.
        /// </summary>
        private ushort m_BufferingFull = 1;
        private ushort m_BufferingMode;
        private ushort m_BufferingModeFlag = 1;
        private uint m_BufferingSize;
        private ushort m_Databits;
        private ushort m_EnAbleStatus;
        /// <summary>
        /// The m_Flag* fields, like m_MinBaudrate and m_MaxBaudrate, are filled only by
        /// ParseDataBlob and exposed read-only.
        /// </summary>
        private ushort m_FlagDatabits;
        private ushort m_FlagFlowControl;
        private ushort m_FlagParity;
        private ushort m_FlagPortMode;
        private ushort m_FlagPortType;
        private ushort m_FlagStopbits;
        private ushort m_FlagUsdgMode;
        private ushort m_FlagUsdgProto;
        private ushort m_FlowControl;
        private uint m_MaxBaudrate;
        private uint m_MaxBufferingSize;
        private uint m_MinBaudrate;
        /// <summary>
        /// Position just past this port's record in the blob; ParseDataBlob reads it and
        /// GetUpdateDataBlob rewrites it once the record length is known.
        /// </summary>
        private ushort m_NextPort;
        private ushort m_Parity;
        private ushort m_PortID;
        private ushort m_PortMode;
        private string m_PortName = string.Empty;
        private uint m_PortNameLength;
        private ushort m_PortState;
        private ushort m_PortType;
        private ushort m_Stopbits;
        private ushort m_UsdgMode;
        /// <summary>
        /// m_UsdgProto also holds the Modbus protocol when the port mode is Modbus master or slave.
        /// </summary>
        private ushort m_UsdgProto;

        /// <summary>
        /// Writes readable values under keys built from the one-based port number, e.g. PortID 0
        /// gives "port1mode", "port1databit" and so on. When a field's value matches no case, that
        /// key's Text is not set, so any earlier text stays.
        /// </summary>
        public override bool ExportDeviceSetting(SelnoviaDataNode node)
        {
            string str = "port" + (this.m_PortID + 1).ToString();
            string str2 = str + "mode";
            switch (((EnumPortType) this.m_PortType))
            {
                case EnumPortType.RS232:
                    node[str2].Text = "232";
                    break;

                case EnumPortType.RS485:
                    node[str2].Text = "485";
                    break;

                case EnumPortType.RS422:
                    node[str2].Text = "422";
                    break;
            }
            node[str + "databit"].Text = this.m_Databits.ToString();
            str2 = str + "parity";
            switch (((EnumParity) this.m_Parity))
            {
                case EnumParity.NONE:
                    node[str2].Text = "none";
                    break;

                case EnumParity.ODD:
                    node[str2].Text = "odd";
                    break;

                case EnumParity.EVEN:
                    node[str2].Text = "even";
                    break;

                case EnumParity.MARK:
                    node[str2].Text = "mark";
                    break;

                case EnumParity.SPACE:
                    node[str2].Text = "space";
                    break;
            }
            str2 = str + "stopbit";
            switch (((EnumStopbits) this.m_Stopbits))
            {
                case EnumStopbits.ONE:
                    node[str2].Text = "1";
                    break;

                case EnumStopbits.ONEHALF:
                    node[str2].Text = "1.5";
                    break;

                case EnumStopbits.TWO:
                    node[str2].Text = "2";
                    break;
            }
            str2 = str + "flow";
            switch (((EnumFlowControl) this.m_FlowControl))
            {
                case EnumFlowControl.NONE:
                    node[str2].Text = "none";
                    break;

                case EnumFlowControl.XONXOFF:
                    node[str2].Text = "xonxoff";
                    break;

                case EnumFlowControl.RTSCTS:
                    node[str2].Text = "rtscts";
                    break;

                case EnumFlowControl.DTRDSR:
                    node[str2].Text = "dtrdsr";
                    break;
            }
            // Baud rate and name are written as they are, with no mapping.
            node[str + "baud"].Text = this.m_Baudrate.ToString();
            node[str + "name"].Text = this.m_PortName;
            str2 = str + "func";
            switch (((BasicPortMode) this.m_PortMode))
            {
                case BasicPortMode.VCOM:
                    node[str2].Text = "vcom";
                    break;

                case BasicPortMode.USDG:
                    node[str2].Text = "usdg";
                    break;

                case BasicPortMode.MODBUSMASTER:
                    node[str2].Text = "mbusmaster";
                    break;

                case BasicPortMode.MODBUSSLAVE:
                    node[str2].Text = "mbusslave";
                    break;

                case BasicPortMode.RFC2217:
                    node[str2].Text = "rfc";
                    break;
            }
            // The protocol key depends on the mode: USDG writes "usdg" and "proto", both Modbus
            // modes write "mbusproto" from m_UsdgProto, and other modes write neither.
            switch (((BasicPortMode) this.m_PortMode))
            {
                case BasicPortMode.USDG:
                    str2 = str + "usdg";
                    switch (((EnumUsdgMode) this.m_UsdgMode))
                    {
                        case EnumUsdgMode.DATA:
                            node[str2].Text = "data";
                            break;

                        case EnumUsdgMode.IPMDM:
                            node[str2].Text = "ipmdm";
                            break;
                    }
                    str2 = str + "proto";
                    switch (((EnumUsdgProtocol) this.m_UsdgProto))
                    {
                        case EnumUsdgProtocol.TCP:
                            node[str2].Text = "tcp";
                            break;

                        case EnumUsdgProtocol.UDP:
                            node[str2].Text = "udp";
                            break;

                        case EnumUsdgProtocol.UDP_Multicast:
                            node[str2].Text = "multicast";
                            break;
                    }
                    break;

                case BasicPortMode.MODBUSMASTER:
                case BasicPortMode.MODBUSSLAVE:
                    str2 = str + "mbusproto";
                    switch (((EnumModbusProtocol) this.m_UsdgProto))
                    {
                        case EnumModbusProtocol.RTU:
                            node[str2].Text = "rtu";
                            break;

                        case EnumModbusProtocol.ASCII:
                            node[str2].Text = "ascii";
                            break;
                    }
                    break;
            }
            // Only the two listed status values are exported, as "0" and "2"; other values leave
            // the text unset.
            str2 = str + "enflags";
            switch (((EnumEnAbleFlag) this.m_EnAbleStatus))
            {
                case EnumEnAbleFlag.BufferON:
                    node[str2].Text = "0";
                    break;

                case EnumEnAbleFlag.ENABLEAutoTcpConnect:
                    node[str2].Text = "2";
                    break;
            }
            // The buffering values go out as plain numbers, and ImportDeviceSetting reads them
            // back under the same keys.
            node[str + "bufmode"].Text = this.m_BufferingMode.ToString();
            node[str + "buffilemode"].Text = this.m_BufferingFull.ToString();
            node[str + "bufsize"].Text = this.m_BufferingSize.ToString();
            return true;
        }

        /// <summary>
        /// Dumps the raw numbers under the field names; ImportPortSetting reads the same keys back,
        /// with m_BufferingFull stored under "m_BufferingSave".
        /// </summary>
        public override bool ExportPortSetting(SelnoviaDataNode node)
        {
            node["m_PortState"].Text = this.m_PortState.ToString();
            node["m_PortMode"].Text = this.m_PortMode.ToString();
            node["m_PortName"].Text = this.m_PortName.ToString();
            node["m_PortType"].Text = this.m_PortType.ToString();
            node["m_Databits"].Text = this.m_Databits.ToString();
            node["m_Parity"].Text = this.m_Parity.ToString();
            node["m_Stopbits"].Text = this.m_Stopbits.ToString();
            node["m_FlowControl"].Text = this.m_FlowControl.ToString();
            node["m_UsdgMode"].Text = this.m_UsdgMode.ToString();
            node["m_UsdgProto"].Text = this.m_UsdgProto.ToString();
            node["m_EnAbleStatus"].Text = this.m_EnAbleStatus.ToString();
            node["m_Baudrate"].Text = this.m_Baudrate.ToString();
            node["m_BufferingMode"].Text = this.m_BufferingMode.ToString();
            node["m_BufferingSave"].Text = this.m_BufferingFull.ToString();
            node["m_BufferingSize"].Text = this.m_BufferingSize.ToString();
            return true;
        }

        /// <summary>
        /// Writes this port's record at the cursor's current position and returns the position
        /// after it; every number goes through hton, so the record is big-endian.
        /// </summary>
        public int GetUpdateDataBlob(SelfMarshalledStruct dataStruct)
        {
            // Remembers where the record starts so m_NextPort, written first with its old value,
            // can be patched once the record's end is known.
            int current = dataStruct.Current;
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_NextPort));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_PortID));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_PortType));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_PortState));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_Databits));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_Parity));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_Stopbits));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_FlowControl));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_Baudrate));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_PortMode));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_UsdgMode));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_UsdgProto));
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_EnAbleStatus));
            // Records for message version 0x110 and above carry a reserved zero word plus the
            // buffering block; older versions go straight from m_EnAbleStatus to the name.
            if (base.MessageVersion >= 0x110)
            {
                ushort reserved = 0;
                dataStruct.Serialize(SelnoviaNetUtil.hton(reserved));
                dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_BufferingModeFlag));
                dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_BufferingMode));
                dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_BufferingFull));
                dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_MaxBufferingSize));
                dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_BufferingSize));
            }
            // The name is padded with zero bytes by its character count while the written length
            // stays unpadded: a 5-character name gives 5 % 4 = 1, so 3 padding bytes; lengths 0
            // and 8 get none.
            this.m_PortNameLength = (uint) this.m_PortName.Length;
            uint length = 0;
            if ((this.m_PortNameLength > 0) && ((this.m_PortNameLength % 4) != 0))
            {
                length = 4 - (this.m_PortNameLength % 4);
            }
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_PortNameLength));
            dataStruct.Serialize(this.m_PortName);
            if (length > 0)
            {
                dataStruct.Serialize(new byte[length]);
            }
            // Back-patch: the position after the record, cast to ushort, becomes m_NextPort and is
            // written over the placeholder at the start, then the cursor moves back to the end.
            ushort nextPort = (ushort) dataStruct.Current;
            dataStruct.Seek(current);
            this.m_NextPort = nextPort;
            dataStruct.Serialize(SelnoviaNetUtil.hton(this.m_NextPort));
            dataStruct.Seek(nextPort);
            return dataStruct.Current;
        }

        /// <summary>
        /// Reads the readable keys written by ExportDeviceSetting for the one-based port number;
        /// text that matches none of the expected words leaves that field as it was.
        /// </summary>
        public override bool ImportDeviceSetting(SelnoviaDataNode node)
        {
            string path = "port" + (this.m_PortID + 1).ToString();
            string str2 = path + "mode";
            // The stored codes 0xe8, 0x1e5 and 0x1a6 equal 232, 485 and 422 in decimal.
            if (node[str2].Text == "232")
            {
                this.m_PortType = 0xe8;
            }
            else if (node[str2].Text == "485")
            {
                this.m_PortType = 0x1e5;
            }
            else if (node[str2].Text == "422")
            {
                this.m_PortType = 0x1a6;
            }
            // TryParse writes 0 on failure despite the 8 set here, and 0 fails the 5..8 range, so
            // bad or missing text leaves m_Databits unchanged; "7" is stored, "9" is not.
            ushort result = 8;
            ushort.TryParse(node[path + "databit"].Text, out result);
            if ((result >= 5) && (result <= 8))
            {
                this.m_Databits = result;
            }
            str2 = path + "parity";
            if (node[str2].Text == "none")
            {
                this.m_Parity = 0;
            }
            else if (node[str2].Text == "odd")
            {
                this.m_Parity = 1;
            }
            else if (node[str2].Text == "even")
            {
                this.m_Parity = 2;
            }
            else if (node[str2].Text == "mark")
            {
                this.m_Parity = 3;
            }
            else if (node[str2].Text == "space")
            {
                this.m_Parity = 4;
            }
            str2 = path + "stopbit";
            if (node[str2].Text == "1")
            {
                this.m_Stopbits = 0;
            }
            else if (node[str2].Text == "1.5")
            {
                this.m_Stopbits = 1;
            }
            else if (node[str2].Text == "2")
            {
                this.m_Stopbits = 2;
            }
            str2 = path + "flow";
            if (node[str2].Text == "none")
            {
                this.m_FlowControl = 0;
            }
            else if (node[str2].Text == "xonxoff")
            {
                this.m_FlowControl = 1;
            }
            else if (node[str2].Text == "rtscts")
            {
                this.m_FlowControl = 2;
            }
            else if (node[str2].Text == "dtrdsr")
            {
                this.m_FlowControl = 3;
            }
            // The baud rate is kept only within the limits from the last parse; on a parse failure
            // TryParse gives 0, and before any parse both limits are 0, so then only 0 passes.
            // Example: limits 50..921600 accept "115200".
            uint baudrate = 0;
            uint.TryParse(node[path + "baud"].Text, out baudrate);
            if ((baudrate >= this.m_MinBaudrate) && (baudrate <= this.m_MaxBaudrate))
            {
                this.m_Baudrate = baudrate;
            }
            // The current name is passed as the fallback argument to GetString.
            this.m_PortName = node[path + "name"].GetString(this.m_PortName);
            str2 = path + "func";
            // The mode codes are 1, 2, 8, 4 and 0x10; the mode is settled before the switch below
            // so that the protocol keys are read for the new mode.
            if (node[str2].Text == "vcom")
            {
                this.m_PortMode = 1;
            }
            else if (node[str2].Text == "usdg")
            {
                this.m_PortMode = 2;
            }
            else if (node[str2].Text == "mbusmaster")
            {
                this.m_PortMode = 8;
            }
            else if (node[str2].Text == "mbusslave")
            {
                this.m_PortMode = 4;
            }
            else if (node[str2].Text == "rfc")
            {
                this.m_PortMode = 0x10;
            }
            // Only USDG reads "usdg" and "proto"; both Modbus modes read "mbusproto" into
            // m_UsdgProto, where rtu is 1 and ascii is 2.
            switch (((BasicPortMode) this.m_PortMode))
            {
                case BasicPortMode.USDG:
                    str2 = path + "usdg";
                    if (node[str2].Text == "data")
                    {
                        this.m_UsdgMode = 1;
                    }
                    else if (node[str2].Text == "ipmdm")
                    {
                        this.m_UsdgMode = 2;
                    }
                    str2 = path + "proto";
                    if (node[str2].Text == "tcp")
                    {
                        this.m_UsdgProto = 1;
                    }
                    else if (node[str2].Text == "udp")
                    {
                        this.m_UsdgProto = 2;
                    }
                    else if (node[str2].Text == "multicast")
                    {
                        this.m_UsdgProto = 4;
                    }
                    break;

                case BasicPortMode.MODBUSMASTER:
                case BasicPortMode.MODBUSSLAVE:
                    str2 = path + "mbusproto";
                    if (node[str2].Text == "rtu")
                    {
                        this.m_UsdgProto = 1;
                    }
                    else if (node[str2].Text == "ascii")
                    {
                        this.m_UsdgProto = 2;
                    }
                    break;
            }
            str2 = path + "enflags";
            // Only "0" and "2" are accepted for the status; anything else keeps the current value.
            if (node[str2].Text == "0")
            {
                this.m_EnAbleStatus = 0;
            }
            else if (node[str2].Text == "2")
            {
                this.m_EnAbleStatus = 2;
            }
            // The buffering keys are read with fallback arguments 1, 1 and 0; the object is then
            // marked dirty and true is returned whatever the node held.
            this.m_BufferingMode = node[path + "bufmode"].GetUInt16((ushort) 1);
            this.m_BufferingFull = node[path + "buffilemode"].GetUInt16((ushort) 1);
            this.m_BufferingSize = node[path + "bufsize"].GetUInt32((uint) 0);
            this.m_IsDirty = true;
            return true;
        }

        /// <summary>
        /// Restores the raw numbers saved by ExportPortSetting, reading m_BufferingFull from
        /// "m_BufferingSave"; PortID, the capability flags and the limits are not part of this form
        /// and keep their values.
        /// </summary>
        public override bool ImportPortSetting(SelnoviaDataNode node)
        {
            this.m_PortState = node["m_PortState"].GetUInt16((ushort) 0);
            this.m_PortName = node["m_PortName"].GetString("");
            this.m_PortMode = node["m_PortMode"].GetUInt16((ushort) 0);
            this.m_PortType = node["m_PortType"].GetUInt16((ushort) 0);
            this.m_Databits = node["m_Databits"].GetUInt16((ushort) 0);
            this.m_Parity = node["m_Parity"].GetUInt16((ushort) 0);
            this.m_Stopbits = node["m_Stopbits"].GetUInt16((ushort) 0);
            this.m_FlowControl = node["m_FlowControl"].GetUInt16((ushort) 0);
            this.m_UsdgMode = node["m_UsdgMode"].GetUInt16((ushort) 0);
            this.m_UsdgProto = node["m_UsdgProto"].GetUInt16((ushort) 0);
            this.m_EnAbleStatus = node["m_EnAbleStatus"].GetUInt16((ushort) 0);
            this.m_Baudrate = node["m_Baudrate"].GetUInt32((uint) 0);
            this.m_BufferingMode = node["m_BufferingMode"].GetUInt16((ushort) 1);
            this.m_BufferingFull = node["m_BufferingSave"].GetUInt16((ushort) 1);
            this.m_BufferingSize = node["m_BufferingSize"].GetUInt32((uint) 0);
            this.m_IsDirty = true;
            return true;
        }

        /// <summary>
        /// Reads one port's record from the shared cursor; the caller passes the expected port
        /// index and gets back the m_NextPort value from the record, not the cursor position.
        /// </summary>
        public int ParseDataBlob(int index, SelfMarshalledStruct dataStruct, byte[] rawData)
        {
            // Runs the base parse over the raw buffer from offset 0 and ignores its return;
            // reading below continues from dataStruct's current position, and MessageVersion is
            // checked further down.
            base.ParseDataBlob(rawData, 0);
            this.m_NextPort = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_NextPort));
            this.m_PortID = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_PortID));
            // A record whose port ID differs from the caller's index throws, with m_NextPort and
            // m_PortID already overwritten.
            if (this.m_PortID != index)
            {
                throw new Exception("Port index is not match");
            }
            // The parse layout differs from the update layout: eight flag words and the max and
            // min baud rates follow the port ID, and m_PortMode comes before m_PortType here.
            this.m_FlagPortMode = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_FlagPortMode));
            this.m_FlagPortType = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_FlagPortType));
            this.m_FlagDatabits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_FlagDatabits));
            this.m_FlagParity = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_FlagParity));
            this.m_FlagStopbits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_FlagStopbits));
            this.m_FlagFlowControl = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_FlagFlowControl));
            this.m_FlagUsdgMode = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_FlagUsdgMode));
            this.m_FlagUsdgProto = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_FlagUsdgProto));
            this.m_MaxBaudrate = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_MaxBaudrate));
            this.m_MinBaudrate = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_MinBaudrate));
            this.m_PortState = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_PortState));
            this.m_PortMode = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_PortMode));
            this.m_PortType = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_PortType));
            this.m_Databits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_Databits));
            this.m_Parity = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_Parity));
            this.m_Stopbits = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_Stopbits));
            this.m_FlowControl = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_FlowControl));
            this.m_UsdgMode = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_UsdgMode));
            this.m_UsdgProto = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_UsdgProto));
            this.m_EnAbleStatus = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_EnAbleStatus));
            this.m_Baudrate = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_Baudrate));
            // As in GetUpdateDataBlob, version 0x110 or higher adds a reserved word, read and
            // discarded, and then the buffering block.
            if (base.MessageVersion >= 0x110)
            {
                ushort reserved = 0;
                dataStruct.Deserilize(reserved);
                this.m_BufferingModeFlag = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_BufferingModeFlag));
                this.m_BufferingMode = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_BufferingMode));
                this.m_BufferingFull = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_BufferingFull));
                this.m_MaxBufferingSize = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_MaxBufferingSize));
                this.m_BufferingSize = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_BufferingSize));
            }
            // The name length is read as a 32-bit value just before the name itself.
            this.m_PortNameLength = SelnoviaNetUtil.ntoh(dataStruct.Deserilize(this.m_PortNameLength));
            // Names longer than 0x80 (128) are rejected with an exception before any name data is
            // read.
            if (this.m_PortNameLength > 0x80)
            {
                throw new Exception("Name to long");
            }
            this.m_PortName = dataStruct.Deserilize(this.m_PortName, (int) this.m_PortNameLength);
            return this.m_NextPort;
        }

        /// <summary>
        /// Copies fourteen user-editable settings from e through the setters, which marks this
        /// object dirty; the name, PortID, capability flags, limits and m_NextPort are not copied.
        /// Always returns true.
        /// </summary>
        public bool SetAs(SinglePortBaseInfoV2 e)
        {
            this.PortState = e.PortState;
            this.PortMode = e.PortMode;
            this.PortType = e.PortType;
            this.Databits = e.Databits;
            this.Parity = e.Parity;
            this.Stopbits = e.Stopbits;
            this.FlowControl = e.FlowControl;
            this.UsdgMode = e.UsdgMode;
            this.UsdgProto = e.UsdgProto;
            this.EnAbleStatus = e.EnAbleStatus;
            this.Baudrate = e.Baudrate;
            this.BufferingMode = e.BufferingMode;
            this.BufferingFull = e.BufferingFull;
            this.BufferingSize = e.BufferingSize;
            return true;
        }

        /// <summary>
        /// Each public setter below stores the value as given, with no range check, and sets the
        /// inherited m_IsDirty.
        /// </summary>
        public uint Baudrate
        {
            get
            {
                return this.m_Baudrate;
            }
            set
            {
                this.m_Baudrate = value;
                this.m_IsDirty = true;
            }
        }

        /// <summary>
        /// BufferingFull starts at 1 and appears as "buffilemode" in the device node and
        /// "m_BufferingSave" in the port node.
        /// </summary>
        public ushort BufferingFull
        {
            get
            {
                return this.m_BufferingFull;
            }
            set
            {
                this.m_BufferingFull = value;
                this.m_IsDirty = true;
            }
        }

        public ushort BufferingMode
        {
            get
            {
                return this.m_BufferingMode;
            }
            set
            {
                this.m_BufferingMode = value;
                this.m_IsDirty = true;
            }
        }

        /// <summary>
        /// Read-only: only a version 0x110 or higher parse changes it, and GetUpdateDataBlob writes
        /// it back as it is.
        /// </summary>
        public ushort BufferingModeFlag
        {
            get
            {
                return this.m_BufferingModeFlag;
            }
        }

        public uint BufferingSize
        {
            get
            {
                return this.m_BufferingSize;
            }
            set
            {
                this.m_BufferingSize = value;
                this.m_IsDirty = true;
            }
        }

        public ushort Databits
        {
            get
            {
                return this.m_Databits;
            }
            set
            {
                this.m_Databits = value;
                this.m_IsDirty = true;
            }
        }

        public ushort EnAbleStatus
        {
            get
            {
                return this.m_EnAbleStatus;
            }
            set
            {
                this.m_EnAbleStatus = value;
                this.m_IsDirty = true;
            }
        }

        public ushort FlagDatabits
        {
            get
            {
                return this.m_FlagDatabits;
            }
        }

        public ushort FlagFlowControl
        {
            get
            {
                return this.m_FlagFlowControl;
            }
        }

        public ushort FlagParity
        {
            get
            {
                return this.m_FlagParity;
            }
        }

        public ushort FlagPortMode
        {
            get
            {
                return this.m_FlagPortMode;
            }
        }

        public ushort FlagPortType
        {
            get
            {
                return this.m_FlagPortType;
            }
        }

        public ushort FlagStopbits
        {
            get
            {
                return this.m_FlagStopbits;
            }
        }

        public ushort FlagUsdgMode
        {
            get
            {
                return this.m_FlagUsdgMode;
            }
        }

        public ushort FlagUsdgProto
        {
            get
            {
                return this.m_FlagUsdgProto;
            }
        }

        public ushort FlowControl
        {
            get
            {
                return this.m_FlowControl;
            }
            set
            {
                this.m_FlowControl = value;
                this.m_IsDirty = true;
            }
        }

        /// <summary>
        /// Returns the port ID, which ParseDataBlob checks against the caller's index and which
        /// gives the one-based port number in device keys.
        /// </summary>
        public ushort Index
        {
            get
            {
                return this.m_PortID;
            }
        }

        /// <summary>
        /// MaxBaudrate and MinBaudrate bound the baud rate accepted by ImportDeviceSetting; the
        /// Baudrate setter does not check them.
        /// </summary>
        public uint MaxBaudrate
        {
            get
            {
                return this.m_MaxBaudrate;
            }
        }

        /// <summary>
        /// Set only by a version 0x110 or higher parse and written back unchanged in update
        /// records.
        /// </summary>
        public uint MaxBufferingSize
        {
            get
            {
                return this.m_MaxBufferingSize;
            }
        }

        public uint MinBaudrate
        {
            get
            {
                return this.m_MinBaudrate;
            }
        }

        /// <summary>
        /// The name's length decides the length word and padding in GetUpdateDataBlob;
        /// ParseDataBlob rejects names over 128 long, but this setter has no length check.
        /// </summary>
        public string Name
        {
            get
            {
                return this.m_PortName;
            }
            set
            {
                this.m_PortName = value;
                this.m_IsDirty = true;
            }
        }

        public ushort Parity
        {
            get
            {
                return this.m_Parity;
            }
            set
            {
                this.m_Parity = value;
                this.m_IsDirty = true;
            }
        }

        /// <summary>
        /// PortMode decides which protocol keys the device-setting methods use and how m_UsdgProto
        /// is interpreted.
        /// </summary>
        public ushort PortMode
        {
            get
            {
                return this.m_PortMode;
            }
            set
            {
                this.m_PortMode = value;
                this.m_IsDirty = true;
            }
        }

        public ushort PortState
        {
            get
            {
                return this.m_PortState;
            }
            set
            {
                this.m_PortState = value;
                this.m_IsDirty = true;
            }
        }

        public ushort PortType
        {
            get
            {
                return this.m_PortType;
            }
            set
            {
                this.m_PortType = value;
                this.m_IsDirty = true;
            }
        }

        public ushort Stopbits
        {
            get
            {
                return this.m_Stopbits;
            }
            set
            {
                this.m_Stopbits = value;
                this.m_IsDirty = true;
            }
        }

        public ushort UsdgMode
        {
            get
            {
                return this.m_UsdgMode;
            }
            set
            {
                this.m_UsdgMode = value;
                this.m_IsDirty = true;
            }
        }

        /// <summary>
        /// ImportDeviceSetting stores tcp as 1, udp as 2 and multicast as 4 for USDG, and rtu as 1
        /// and ascii as 2 for Modbus.
        /// </summary>
        public ushort UsdgProto
        {
            get
            {
                return this.m_UsdgProto;
            }
            set
            {
                this.m_UsdgProto = value;
                this.m_IsDirty = true;
            }
        }
    }
}
