/*
 * SelnoviaDataNode kept in an XML file: the document element is this node, each child element a
 * child node, and the text of an element the node's text. Node names that are not legal XML names
 * (group names with spaces, ...) are encoded with XmlConvert and decoded again on load. A node
 * without text is written as an empty element (<Name />) and reads back as a node without text,
 * while an empty text is written as <Name></Name>. It also takes over INI-style files ([Section]
 * and key=value lines, such as older mapping files) from SelnoviaIniDataNode.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace SelbeVex
{
    [Serializable]
    public class SelnoviaXmlDataNode : SelnoviaDataNode
    {
        #region Constructors

        public SelnoviaXmlDataNode()
        {
        }

        protected SelnoviaXmlDataNode(string name)
            : base(name)
        {
        }

        #endregion

        #region Load

        /// <summary>
        /// Replaces this node's text and children with those of the file's document element; false
        /// when the file is missing or not readable XML (the node is then left as it was).
        /// </summary>
        public bool LoadFromXMLFile(string filename)
        {
            this.FileName = filename;
            if (!File.Exists(filename)) {
                return false;
            }

            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            try {
                doc.Load(filename);
            }
            catch (Exception e) {
                SelnoviaLog.WriteLog(MsgLevel.Warning, filename + ": " + e.Message, ToString());
                return false;
            }

            if (doc.DocumentElement == null) {
                return false;
            }

            lock (this) {
                Clear();
                ReadElement(this, doc.DocumentElement);
            }
            return true;
        }

        private void ReadElement(SelnoviaDataNode node, XmlElement element)
        {
            node.NodeName = XmlConvert.DecodeName(element.LocalName);
            node.FileName = this.FileName;

            StringBuilder text = null;
            bool hasElements = false;
            foreach (XmlNode child in element.ChildNodes) {
                if (child is XmlElement) {
                    hasElements = true;
                    SelnoviaXmlDataNode childNode = new SelnoviaXmlDataNode();
                    ReadElement(childNode, (XmlElement)child);
                    node.AddNode(childNode);
                }
                else if (child is XmlText || child is XmlCDataSection) {
                    if (text == null) {
                        text = new StringBuilder();
                    }
                    text.Append(child.Value);
                }
            }

            if (!hasElements) {
                // A leaf keeps its text as written, spaces included; <Name /> has none.
                node.Text = element.IsEmpty ? null : element.InnerText;
            }
            else {
                node.Text = (text != null) ? text.ToString() : null;
            }
        }

        /// <summary>
        /// Reads an INI-style file through SelnoviaIniDataNode and takes over its nodes: each
        /// [Section] becomes a child node and each key=value line a child of the current section
        /// (of this node before the first section). False when the file is missing or unreadable.
        /// </summary>
        public bool LoadFromINIFile(string filename)
        {
            this.FileName = filename;
            SelnoviaIniDataNode ini = new SelnoviaIniDataNode();
            try {
                if (!ini.LoadFile(filename)) {
                    return false;
                }
            }
            catch (Exception e) {
                SelnoviaLog.WriteLog(MsgLevel.Warning, filename + ": " + e.Message, ToString());
                return false;
            }

            lock (this) {
                if (this.NodeName == null) {
                    this.NodeName = "root";
                }
                this.ChildNodes = ini.ChildNodes;
            }
            return true;
        }

        #endregion

        #region Save

        /// <summary>
        /// Writes this node and everything below it to the file it was loaded from (FileName).
        /// </summary>
        public bool SaveToXMLFile()
        {
            return SaveToXMLFile(this.FileName);
        }

        public bool SaveToXMLFile(string filename)
        {
            if (string.IsNullOrEmpty(filename)) {
                return false;
            }

            try {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                settings.Encoding = new UTF8Encoding(false);
                lock (this) {
                    using (XmlWriter writer = XmlWriter.Create(filename, settings)) {
                        writer.WriteStartDocument();
                        WriteNode(writer, this);
                        writer.WriteEndDocument();
                    }
                }
                this.FileName = filename;
                return true;
            }
            catch (Exception e) {
                SelnoviaLog.WriteLog(MsgLevel.Error, filename + ": " + e.Message, ToString());
                return false;
            }
        }

        private static void WriteNode(XmlWriter writer, SelnoviaDataNode node)
        {
            string name = string.IsNullOrEmpty(node.NodeName) ? "root" : node.NodeName;
            writer.WriteStartElement(XmlConvert.EncodeLocalName(name));
            if (node.Text != null) {
                writer.WriteString(node.Text);
            }
            foreach (SelnoviaDataNode child in node.ChildNodes.ToArray()) {
                WriteNode(writer, child);
            }
            if (node.Text != null || node.ChildNodes.Count > 0) {
                writer.WriteFullEndElement();
            }
            else {
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Saves the whole tree into the file the root was loaded from.
        /// </summary>
        public override void Save()
        {
            SelnoviaDataNode root = Root;
            SelnoviaXmlDataNode xmlRoot = root as SelnoviaXmlDataNode;
            if (xmlRoot == null) {
                root.Save();
                return;
            }
            xmlRoot.SaveToXMLFile(xmlRoot.FileName != null ? xmlRoot.FileName : this.FileName);
        }

        protected override SelnoviaDataNode CreateNewNode(string name)
        {
            return new SelnoviaXmlDataNode(name) { FileName = this.FileName };
        }

        #endregion
    }
}
