// Stand-in for the Welririx host framework (see README.md): what a view declares: its
// Welririx controls with their ids, bindings, types and events, read from the view's markup
// so that the host joins posted values to the applet the same way with or without a web server.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Welririx.UI.Web
{
	public partial class ControlInfo
	{
		public string Tag;
		public string ID;
		public Dictionary<string, string> Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		public List<ControlInfo> Columns = new List<ControlInfo>();
		public string this[string name] { get { string v; return Attributes.TryGetValue(name, out v) ? v : null; } }
	}

	public static partial class ViewInfo
	{
		private static readonly Regex Tag = new Regex(@"<(/?)wx:(\w+)((?:\s+[\w:-]+\s*=\s*""[^""]*"")*)\s*(/?)>", RegexOptions.Compiled);
		private static readonly Regex Attr = new Regex(@"([\w:-]+)\s*=\s*""([^""]*)""", RegexOptions.Compiled);
		private static readonly Dictionary<string, List<ControlInfo>> Cache = new Dictionary<string, List<ControlInfo>>(StringComparer.OrdinalIgnoreCase);

		/// <summary>The folders the views are served from (setting Welririx.ViewRoot, folders separated by ';'); by default the site's.</summary>
		public static string[] Roots = (ConfigurationManager.AppSettings["Welririx.ViewRoot"]
			?? (System.Web.Hosting.HostingEnvironment.ApplicationPhysicalPath ?? "")).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

		public static string FindFile(string path)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string rel = path.Split('?')[0].TrimStart('~', '/').Replace('/', Path.DirectorySeparatorChar);
			return Roots.Select(r => Path.Combine(r, rel)).FirstOrDefault(File.Exists);
		}

		/// <summary>The Welririx controls the view at this path declares, in document order; none when the file is not found.</summary>
		public static List<ControlInfo> Controls(string path)
		{
			string file = FindFile(path);
			if (file == null) return new List<ControlInfo>();
			lock (Cache)
			{
				List<ControlInfo> list;
				if (Cache.TryGetValue(file, out list)) return list;
				list = new List<ControlInfo>();
				ControlInfo grid = null, template = null;
				foreach (Match m in Tag.Matches(File.ReadAllText(file)))
				{
					if (m.Groups[1].Value == "/") { if (m.Groups[2].Value == "Grid") grid = null; if (m.Groups[2].Value == "TextTemplate") template = null; continue; }
					ControlInfo c = new ControlInfo { Tag = m.Groups[2].Value };
					foreach (Match a in Attr.Matches(m.Groups[3].Value)) c.Attributes[a.Groups[1].Value] = a.Groups[2].Value;
					c.ID = c["id"];
					if (c.Tag == "GridColumn" && grid != null) grid.Columns.Add(c);
					else if (c.ID != null) list.Add(c);
					if (c.Tag == "Label" && template != null) template.Columns.Add(c);
					if (c.Tag == "Grid" && m.Groups[4].Value != "/") grid = c;
					if (c.Tag == "TextTemplate" && m.Groups[4].Value != "/") template = c;
				}
				Cache[file] = list;
				return list;
			}
		}
	}
}
