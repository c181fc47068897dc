using System;
using System.IO;

namespace SelbeVex
{
    public class SelnoviaIniDataNode : SelnoviaDataNode
    {
        public SelnoviaIniDataNode()
        {
        }

        private SelnoviaIniDataNode(string name)
            : base(name)
        {
        }

        public bool LoadFile(string filename)
        {
            this.FileName = filename;
            if (! (new FileInfo(this.FileName).Exists)) {
                return false;
            }

            if (this.NodeName == null) {
                this.NodeName = "root";
            }

            using (StreamReader sr = new StreamReader(this.FileName)) {
                string inputline = string.Empty;
                SelnoviaIniDataNode parentNode = this;
                while ((inputline = sr.ReadLine()) != null) {
                    inputline = inputline.Trim();
                    if (inputline.StartsWith(";") || inputline.StartsWith("/")) {
                        continue;
                    }

                    if (inputline.StartsWith("[")) {
                        inputline = inputline.Remove(inputline.IndexOf('['), 1);
                        inputline = inputline.Remove(inputline.IndexOf(']'), 1);
                        parentNode = new SelnoviaIniDataNode();
                        parentNode.FileName = this.FileName;
                        parentNode.NodeName = SelnoviaString.GetLegalString(inputline);
                        this.AddNode(parentNode);
                    }
                    else if (inputline.Contains("=")) {
                        char[] sp = { '=' };
                        string[] pair = inputline.Split(sp, 2);

                        SelnoviaIniDataNode node = new SelnoviaIniDataNode();
                        node.FileName = this.FileName;
                        node.NodeName = SelnoviaString.GetLegalString(pair[0].Trim());
                        node.Text = pair[1].Trim();
                        parentNode.AddNode(node);
                    }
                }
            }

            return true;
        }

        public bool SaveFile(string filename)
        {
            this.FileName = filename;
            using (StreamWriter sw = new StreamWriter(this.FileName)) {
                foreach (SelnoviaIniDataNode node in this.ChildNodes) {
                    if (node.ChildNodes.Count == 0) {
                        sw.WriteLine(node.NodeName+"="+node.Text);
                    }
                }
                foreach (SelnoviaIniDataNode node in this.ChildNodes) {
                    if (node.ChildNodes.Count > 0) {
                        sw.WriteLine("["+node.NodeName+"]");
                        foreach (SelnoviaIniDataNode child in node.ChildNodes) {
                            sw.WriteLine(child.NodeName+"="+child.Text);
                        }
                    }
                }
                sw.Close();
            }
            return true;
        }

        public bool SaveFile()
        {
            return this.SaveFile(this.FileName);
        }

        public override void Save()
        {
            try {
                this.SaveFile();
            }
            catch(Exception e) {
                SelnoviaLog.LogException(e, this.ToString());
            }
        }

        protected override SelnoviaDataNode CreateNewNode(string name)
        {
            return new SelnoviaIniDataNode(name) { FileName = this.FileName };
        }
    }
}
