/*
 * Arguments of MbusAutoScanEvent: the port whose Modbus slaves are scanned, the scan command, the
 * slave response timeout and the range of slave ids, as PortMbusAutoScanCmdV3 sends them.
 */
using System;
using JALBEBEXConfigNew;

namespace ObdaTia
{
	public class MbusAutoScanEventArgs : EventArgs
	{
		private ushort m_PortId;
		private MbusAutoScanCommand m_Command;
		private ushort m_SlaveTimeout;
		private ushort m_StartSlaveId;
		private ushort m_EndSlaveId;

		public MbusAutoScanEventArgs(ushort portId, MbusAutoScanCommand command, ushort slaveTimeout, int startSlaveId, int endSlaveId)
		{
			m_PortId = portId;
			m_Command = command;
			m_SlaveTimeout = slaveTimeout;
			m_StartSlaveId = (ushort)startSlaveId;
			m_EndSlaveId = (ushort)endSlaveId;
		}

		public ushort PortId
		{
			get { return m_PortId; }
		}

		public MbusAutoScanCommand Command
		{
			get { return m_Command; }
		}

		public ushort SlaveTimeout
		{
			get { return m_SlaveTimeout; }
		}

		public ushort StartSlaveId
		{
			get { return m_StartSlaveId; }
		}

		public ushort EndSlaveId
		{
			get { return m_EndSlaveId; }
		}
	}
}
