/*
 * A request that waits for its reply. The sender registers it under the request's message id;
 * the receive side finds it by that id and hands it the reply (SetReply), which wakes the sender
 * blocked in WaitForReply. Without a reply within the time-out WaitForReply gives false.
 */
using System;
using System.Threading;

namespace SelbeVex
{
	public class SelnoviaCommandInfo
	{
		#region Fields

		private uint m_MessageID;
		private int m_Timeout;
		private byte[] m_RecvBuffer = null;
		private ManualResetEvent m_ReplyEvent = new ManualResetEvent(false);

		#endregion

		/// <summary>
		/// messageID: id of the request the reply must carry; timeout: longest wait in milliseconds.
		/// </summary>
		public SelnoviaCommandInfo(uint messageID, int timeout)
		{
			m_MessageID = messageID;
			m_Timeout = timeout;
		}

		#region Properties

		public uint MessageID
		{
			get { return m_MessageID; }
		}

		/// <summary>
		/// The reply; null until it came.
		/// </summary>
		public byte[] RecvBuffer
		{
			get { return m_RecvBuffer; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Keeps the reply (a copy) and wakes the waiting sender.
		/// </summary>
		public void SetReply(byte[] reply)
		{
			m_RecvBuffer = (byte[])reply.Clone();
			m_ReplyEvent.Set();
		}

		/// <summary>
		/// Blocks until the reply came (true) or the time-out passed (false).
		/// </summary>
		public bool WaitForReply()
		{
			return m_ReplyEvent.WaitOne(m_Timeout, false);
		}

		#endregion
	}
}
