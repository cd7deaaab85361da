// Stand-in for android.net.Uri: keeps the parsed string.
namespace android.net
{
	public class Uri
	{
		private readonly string uriString;

		private Uri(string uriString)
		{
			this.uriString = uriString;
		}

		public static Uri parse(string uriString)
		{
			// Keeps null, unlike Android's parse, which throws.
			return new Uri(uriString);
		}

		public string toString()
		{
			return uriString;
		}

		public override string ToString()
		{
			return uriString;
		}
	}
}
