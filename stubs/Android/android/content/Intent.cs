// Stand-in for android.content.Intent: action, data, package and string extras.
using System.Collections.Generic;

namespace android.content
{
	public class Intent
	{
		private string action;
		private android.net.Uri data;
		private string package;
		private readonly Dictionary<string, string> extras = new Dictionary<string, string>();

		public Intent()
		{
		}

		internal Intent(string action, string package)
		{
			this.action = action;
			this.package = package;
		}

		public Intent setAction(string action)
		{
			this.action = action;
			return this;
		}

		public Intent setData(android.net.Uri data)
		{
			this.data = data;
			return this;
		}

		public Intent putExtra(string name, string value)
		{
			extras[name] = value;
			return this;
		}

		/// <summary>E.g. "action=android.intent.action.VIEW data=http://x/a.apk extras={}".</summary>
		public override string ToString()
		{
			// Android's Intent prints "Intent { act=... }" and only notes that extras exist; this
			// stub lists each extra in its own format.
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> e in extras)
				pairs.Add(e.Key + "=" + e.Value);
			return "action=" + (action ?? "null") + " data=" + (data != null ? data.ToString() : "null")
				+ (package != null ? " package=" + package : "") + " extras={" + string.Join(", ", pairs) + "}";
		}
	}
}
