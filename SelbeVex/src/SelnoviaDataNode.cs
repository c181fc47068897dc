/*
 * One node of the settings, language, layout and resource trees: a name, an optional text and an
 * ordered list of child nodes. Asking for a child that does not exist creates it, so chained
 * look-ups such as node["A"]["B"].GetString(def) never meet null; a created node has no text (null),
 * and the typed getters then give back their default. Subclasses decide the file format
 * (SelnoviaXmlDataNode, SelnoviaIniDataNode) through CreateNewNode and Save.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Net;

namespace SelbeVex
{
    [Serializable]
    public class SelnoviaDataNode
    {
        #region Fields

        private string m_NodeName = null;
        private string m_Text = null;
        private string m_FileName = null;
        private ArrayList m_ChildNodes = new ArrayList();
        private SelnoviaDataNode m_Parent = null;

        #endregion

        #region Constructors

        public SelnoviaDataNode()
        {
        }

        protected SelnoviaDataNode(string name)
        {
            m_NodeName = name;
        }

        #endregion

        #region Properties

        public string NodeName
        {
            get { return m_NodeName; }
            set { m_NodeName = value; }
        }

        /// <summary>
        /// Text of the node; null when the node was created by a look-up and never given a value.
        /// </summary>
        public string Text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        /// <summary>
        /// File the tree was loaded from or is saved to.
        /// </summary>
        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public ArrayList ChildNodes
        {
            get { return m_ChildNodes; }
            set
            {
                m_ChildNodes = (value != null) ? value : new ArrayList();
                foreach (SelnoviaDataNode node in m_ChildNodes) {
                    node.m_Parent = this;
                }
            }
        }

        /// <summary>
        /// Topmost node of the tree this node belongs to.
        /// </summary>
        public SelnoviaDataNode Root
        {
            get
            {
                SelnoviaDataNode node = this;
                while (node.m_Parent != null) {
                    node = node.m_Parent;
                }
                return node;
            }
        }

        /// <summary>
        /// Child with the given name; a missing child is created (through CreateNewNode) and added.
        /// </summary>
        public SelnoviaDataNode this[string name]
        {
            get
            {
                lock (this) {
                    SelnoviaDataNode node = FindNode(name);
                    if (node == null) {
                        node = CreateNewNode(name);
                        AddNode(node);
                    }
                    return node;
                }
            }
        }

        #endregion

        #region Tree

        public void AddNode(SelnoviaDataNode node)
        {
            lock (this) {
                node.m_Parent = this;
                m_ChildNodes.Add(node);
            }
        }

        public bool IsNodeExists(string name)
        {
            lock (this) {
                return FindNode(name) != null;
            }
        }

        public void Clear()
        {
            lock (this) {
                m_ChildNodes.Clear();
            }
        }

        /// <summary>
        /// Fills in from src what this node lacks: a text where this has none, and every child of src
        /// (except those named in ignoreNames) that this node does not have, deeper levels likewise.
        /// </summary>
        public void CopyFrom(SelnoviaDataNode src, ArrayList ignoreNames)
        {
            if (src == null || src == this) {
                return;
            }

            if (m_Text == null) {
                m_Text = src.m_Text;
            }

            foreach (SelnoviaDataNode srcChild in (ArrayList)src.m_ChildNodes.Clone()) {
                if (ignoreNames != null && ignoreNames.Contains(srcChild.NodeName)) {
                    continue;
                }
                this[srcChild.NodeName].CopyFrom(srcChild, null);
            }
        }

        protected SelnoviaDataNode FindNode(string name)
        {
            foreach (SelnoviaDataNode node in m_ChildNodes) {
                if (string.Equals(node.NodeName, name, StringComparison.Ordinal)) {
                    return node;
                }
            }
            return null;
        }

        protected virtual SelnoviaDataNode CreateNewNode(string name)
        {
            return new SelnoviaDataNode(name) { FileName = this.FileName };
        }

        /// <summary>
        /// Saves the tree this node belongs to; a plain node has no file format of its own, so it
        /// hands the call to its root, whose subclass writes the file.
        /// </summary>
        public virtual void Save()
        {
            SelnoviaDataNode root = Root;
            if (root != this) {
                root.Save();
            }
        }

        #endregion

        #region Typed values

        public string GetString(string defaultValue)
        {
            return (m_Text != null) ? m_Text : defaultValue;
        }

        public int GetInt32(int defaultValue)
        {
            int value;
            return int.TryParse(TrimmedText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public short GetInt16(short defaultValue)
        {
            short value;
            return short.TryParse(TrimmedText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public ushort GetUInt16(ushort defaultValue)
        {
            ushort value;
            return ushort.TryParse(TrimmedText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public uint GetUInt32(uint defaultValue)
        {
            uint value;
            return uint.TryParse(TrimmedText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public byte GetByte(byte defaultValue)
        {
            byte value;
            return byte.TryParse(TrimmedText, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public bool GetBoolean(bool defaultValue)
        {
            bool value;
            if (bool.TryParse(TrimmedText, out value)) {
                return value;
            }
            int number;
            if (int.TryParse(TrimmedText, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) {
                return number != 0;
            }
            return defaultValue;
        }

        public IPAddress GetIPAddress(IPAddress defaultValue)
        {
            IPAddress value;
            return (m_Text != null && IPAddress.TryParse(TrimmedText, out value)) ? value : defaultValue;
        }

        public MACAddress GetMACAddress(MACAddress defaultValue)
        {
            if (string.IsNullOrEmpty(m_Text)) {
                return defaultValue;
            }
            try {
                return MACAddress.Parse(TrimmedText);
            }
            catch (FormatException) {
                return defaultValue;
            }
            catch (OverflowException) {
                return defaultValue;
            }
        }

        /// <summary>
        /// Value written as hexadecimal digits (e.g. "01A2"), as ToString("X4") gives it.
        /// </summary>
        public ushort GetUInt16InHex(ushort defaultValue)
        {
            ushort value;
            return ushort.TryParse(TrimmedText, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        public uint GetUInt32InHex(uint defaultValue)
        {
            uint value;
            return uint.TryParse(TrimmedText, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out value) ? value : defaultValue;
        }

        /// <summary>
        /// Text of several lines, kept one line per child node (Line0, Line1, ...) of the node named
        /// key, so that formats without multi-line values (INI) hold it as well.
        /// </summary>
        public void WriteMultipleString(string key, string value)
        {
            SelnoviaDataNode node = this[key];
            node.Clear();
            if (value == null) {
                return;
            }
            string[] lines = value.Replace("\r\n", "\n").Split('\n');
            for (int i = 0; i < lines.Length; i++) {
                node["Line" + i.ToString()].Text = lines[i];
            }
        }

        public string ReadMultipleString(string key, string defaultValue)
        {
            if (!IsNodeExists(key)) {
                return defaultValue;
            }
            SelnoviaDataNode node = this[key];
            if (node.ChildNodes.Count == 0) {
                return node.GetString(defaultValue);
            }
            ArrayList lines = new ArrayList();
            for (int i = 0; node.IsNodeExists("Line" + i.ToString()); i++) {
                lines.Add(node["Line" + i.ToString()].GetString(string.Empty));
            }
            return string.Join("\r\n", (string[])lines.ToArray(typeof(string)));
        }

        private string TrimmedText
        {
            get { return (m_Text != null) ? m_Text.Trim() : null; }
        }

        #endregion

    }
}
