/*
 * Stand-in for the Windows virtual COM (VCOM) driver together with the SetupAPI and registry calls
 * that install, reconfigure and remove its ports and claim their COM numbers (ComDB). These
 * machines have no such driver, so the virtual ports are kept persistently in one small XML file,
 * as the driver keeps them in the registry: the file named by the environment variable
 * VCOMDRIVER_STORE, or else ~/.vcomdriver/ports.xml. Each operation reads the file afresh and
 * writes it back whole (through a temporary file and a rename), so several processes see the same
 * ports. A port counts as open while the process whose id is written in the file "COM<n>.open"
 * beside the store is alive, as the driver knows which ports an application holds open.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Xml;

namespace VcomDriver
{
	public static class VirtualComDriver
	{
		public const string StoreVariable = "VCOMDRIVER_STORE";

		private static readonly object m_Lock = new object();

		/// <summary>
		/// The file that holds the virtual ports.
		/// </summary>
		public static string StorePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(StoreVariable);
				if (!string.IsNullOrEmpty(path))
				{
					return path;
				}
				string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
				return Path.Combine(Path.Combine(home, ".vcomdriver"), "ports.xml");
			}
		}

		/// <summary>
		/// Every installed virtual port, in COM number order.
		/// </summary>
		public static List<VcomPort> GetPorts()
		{
			lock (m_Lock)
			{
				return Load();
			}
		}

		/// <summary>
		/// Installs a virtual port. Refused (false) when a virtual port already has its COM number.
		/// </summary>
		public static bool AddPort(VcomPort port)
		{
			lock (m_Lock)
			{
				List<VcomPort> ports = Load();
				if (Find(ports, port.Index) >= 0)
				{
					return false;
				}
				ports.Add(port);
				ports.Sort(delegate(VcomPort a, VcomPort b) { return a.Index.CompareTo(b.Index); });
				return Save(ports);
			}
		}

		/// <summary>
		/// Replaces the parameters of the installed virtual port with the same COM number; false
		/// when there is none.
		/// </summary>
		public static bool UpdatePort(VcomPort port)
		{
			lock (m_Lock)
			{
				List<VcomPort> ports = Load();
				int i = Find(ports, port.Index);
				if (i < 0)
				{
					return false;
				}
				ports[i] = port;
				return Save(ports);
			}
		}

		/// <summary>
		/// Uninstalls the virtual port with this COM number; false when there is none.
		/// </summary>
		public static bool RemovePort(uint index)
		{
			lock (m_Lock)
			{
				List<VcomPort> ports = Load();
				int i = Find(ports, index);
				if (i < 0)
				{
					return false;
				}
				ports.RemoveAt(i);
				return Save(ports);
			}
		}

		/// <summary>
		/// True while an application holds the virtual port open.
		/// </summary>
		public static bool IsPortOpen(uint index)
		{
			string openFile = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(StorePath)), "COM" + index + ".open");
			if (!File.Exists(openFile))
			{
				return false;
			}
			int pid;
			if (!int.TryParse(File.ReadAllText(openFile).Trim(), out pid))
			{
				return false;
			}
			try
			{
				Process process = Process.GetProcessById(pid);
				return !process.HasExited;
			}
			catch (ArgumentException)
			{
				return false;
			}
		}

		private static int Find(List<VcomPort> ports, uint index)
		{
			for (int i = 0; i < ports.Count; i++)
			{
				if (ports[i].Index == index)
				{
					return i;
				}
			}
			return -1;
		}

		private static List<VcomPort> Load()
		{
			List<VcomPort> ports = new List<VcomPort>();
			string path = StorePath;
			if (!File.Exists(path))
			{
				return ports;
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(path);
			foreach (XmlNode node in doc.DocumentElement.SelectNodes("Port"))
			{
				VcomPort port = new VcomPort();
				port.Index = GetUInt(node, "Index");
				port.ComName = GetString(node, "ComName");
				port.Model = GetUInt(node, "Model");
				port.Mac1 = GetString(node, "Mac1");
				port.Mac2 = GetString(node, "Mac2");
				port.Addr1 = GetString(node, "Addr1");
				port.Addr2 = GetString(node, "Addr2");
				port.Port = GetUInt(node, "Port");
				port.Mode = GetUInt(node, "Mode");
				port.AutoConnect = GetUInt(node, "AutoConnect");
				port.HasExtension = node["TcpRecvTimeout"] != null;
				port.TcpRecvTimeout = GetUInt(node, "TcpRecvTimeout");
				port.ConnDelay = GetUInt(node, "ConnDelay");
				port.ConnTimeout = GetUInt(node, "ConnTimeout");
				port.InitDelay = GetUInt(node, "InitDelay");
				port.CloseDelay = GetUInt(node, "CloseDelay");
				port.BaudRate = GetUInt(node, "BaudRate");
				port.Parity = GetUInt(node, "Parity");
				port.DataBits = GetUInt(node, "DataBits");
				port.StopBits = GetUInt(node, "StopBits");
				port.FlowControl = GetUInt(node, "FlowControl");
				port.IgnorePurge = GetUInt(node, "IgnorePurge");
				ports.Add(port);
			}
			return ports;
		}

		private static bool Save(List<VcomPort> ports)
		{
			string path = Path.GetFullPath(StorePath);
			try
			{
				Directory.CreateDirectory(Path.GetDirectoryName(path));
				XmlDocument doc = new XmlDocument();
				XmlElement root = doc.CreateElement("VirtualComPorts");
				doc.AppendChild(root);
				foreach (VcomPort port in ports)
				{
					XmlElement node = doc.CreateElement("Port");
					root.AppendChild(node);
					Add(node, "Index", port.Index.ToString());
					Add(node, "ComName", port.ComName);
					Add(node, "Model", port.Model.ToString());
					Add(node, "Mac1", port.Mac1);
					Add(node, "Mac2", port.Mac2);
					Add(node, "Addr1", port.Addr1);
					Add(node, "Addr2", port.Addr2);
					Add(node, "Port", port.Port.ToString());
					Add(node, "Mode", port.Mode.ToString());
					Add(node, "AutoConnect", port.AutoConnect.ToString());
					if (port.HasExtension)
					{
						Add(node, "TcpRecvTimeout", port.TcpRecvTimeout.ToString());
						Add(node, "ConnDelay", port.ConnDelay.ToString());
						Add(node, "ConnTimeout", port.ConnTimeout.ToString());
						Add(node, "InitDelay", port.InitDelay.ToString());
						Add(node, "CloseDelay", port.CloseDelay.ToString());
						Add(node, "BaudRate", port.BaudRate.ToString());
						Add(node, "Parity", port.Parity.ToString());
						Add(node, "DataBits", port.DataBits.ToString());
						Add(node, "StopBits", port.StopBits.ToString());
						Add(node, "FlowControl", port.FlowControl.ToString());
						Add(node, "IgnorePurge", port.IgnorePurge.ToString());
					}
				}
				string temp = path + ".tmp";
				doc.Save(temp);
				if (File.Exists(path))
				{
					File.Delete(path);
				}
				File.Move(temp, path);
				return true;
			}
			catch (IOException)
			{
				return false;
			}
			catch (UnauthorizedAccessException)
			{
				return false;
			}
		}

		private static void Add(XmlElement parent, string name, string value)
		{
			XmlElement child = parent.OwnerDocument.CreateElement(name);
			if (!string.IsNullOrEmpty(value))
			{
				child.InnerText = value;
			}
			parent.AppendChild(child);
		}

		private static string GetString(XmlNode node, string name)
		{
			XmlElement child = node[name];
			return child == null ? string.Empty : child.InnerText;
		}

		private static uint GetUInt(XmlNode node, string name)
		{
			uint value;
			XmlElement child = node[name];
			if (child == null || !uint.TryParse(child.InnerText, out value))
			{
				return 0;
			}
			return value;
		}
	}
}
