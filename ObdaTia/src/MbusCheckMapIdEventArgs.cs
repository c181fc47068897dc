/*
 * Arguments of MapIdCheckEvent: the port asking and the Modbus map id it wants to use, so that the
 * device can tell whether another port already uses that id.
 */
using System;

namespace ObdaTia
{
	public class MbusCheckMapIdEventArgs : EventArgs
	{
		private int m_Index;
		private string m_MapID;

		public MbusCheckMapIdEventArgs(int index, string mapID)
		{
			m_Index = index;
			m_MapID = mapID;
		}

		public int Index
		{
			get { return m_Index; }
		}

		public string MapID
		{
			get { return m_MapID; }
		}
	}
}
