using System;
using System.IO;

namespace SelbeVex
{
	/// <summary>
	/// Summary description for SelnoviaIniDataNode.
	/// </summary>
	public class SelnoviaIniDataNode : SelnoviaDataNode
	{
		public SelnoviaIniDataNode()
		{

		}

		private SelnoviaIniDataNode(string name) : base (name)
		{

		}

		public bool LoadFile (string filename)
		{
			FileName = filename;
			FileInfo fi = new FileInfo (FileName);
			if (fi.Exists == false)
				return (false);

			if (NodeName == null)
				NodeName = @"root";

			using (StreamReader file = new StreamReader (FileName))
			{
				string line = string.Empty;
				SelnoviaIniDataNode item = this;

				while ((line = file.ReadLine ()) != null)
				{
					line = line.Trim ();
					
					// Ignore comment lines
					if (line.StartsWith (@";") || line.StartsWith (@"/"))
						continue;

					if (line.StartsWith (@"["))
					{
						line = line.Remove (line.IndexOf ('['), 1);
						line = line.Remove (line.IndexOf (']'), 1);
						item = new SelnoviaIniDataNode ();
						item.FileName = this.FileName;
						item.NodeName = SelnoviaString.GetLegalString (line);
						this.AddNode (item);
						continue;
					}

					if (line.Contains (@"="))
					{
						char [] separator = { '=' };
						string [] sections = line.Split (separator, 2);
						SelnoviaIniDataNode node = new SelnoviaIniDataNode ();
						node.FileName = this.FileName;
						node.NodeName = SelnoviaString.GetLegalString (sections [0].Trim ());
						node.Text = sections [1].Trim ();
						item.AddNode (node);
					}
				}
			}

			return (true);
		}

		public bool SaveFile (string filename)
		{
			FileName = filename;

			using (StreamWriter file = new StreamWriter (FileName))
			{
				foreach (SelnoviaIniDataNode node in ChildNodes)
				{
					bool hasChildren = false;
					foreach (SelnoviaIniDataNode child in node.ChildNodes)
					{
						hasChildren = true;
						break;
					}
					if (!hasChildren)
						file.WriteLine (node.NodeName + "=" + node.Text);
				}
				foreach (SelnoviaIniDataNode node in ChildNodes)
				{
					bool header = false;
					foreach (SelnoviaIniDataNode child in node.ChildNodes)
					{
						if (!header)
						{
							file.WriteLine ("[" + node.NodeName + "]");
							header = true;
						}
						file.WriteLine (child.NodeName + "=" + child.Text);
					}
				}
				file.Close ();
			}
			return (true);
		}

		public bool SaveFile ()
		{
			return this.SaveFile (this.FileName);
		}

		public override void Save ()
		{
			try
			{
				this.SaveFile ();
			}
			catch (Exception ex)
			{
				SelnoviaLog.LogException (ex, ToString ());
			}
		}

		protected override SelnoviaDataNode CreateNewNode (string name)
		{
			SelnoviaIniDataNode newNode = new SelnoviaIniDataNode (name);
			newNode.FileName = this.FileName;
			return (newNode);
		}
	}
}
