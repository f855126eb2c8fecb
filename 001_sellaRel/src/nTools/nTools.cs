/*
 * Shared business-layer helpers that keep no state between them. HtmlValidation holds the
 * patterns, allowed source prefixes and blocked substrings that user HTML is screened against,
 * plus a back-link check that returns a usable link or an empty string.
 * RepositoryBrowserAjaxCommand parses underscore-separated arguments followed by dollar-delimited
 * key=value criteria, and writes the same format back out. ListConverter widens a typed list to
 * IBaseObj, and the SpecialFirstElementList subclasses only define what counts as empty for int,
 * nullable int, string and PhotoItem.
 */
using sellaRel.nMedia;
using quateBex.nBusObjInterfaces;
using Microsoft.VisualBasic;
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
namespace sellaRel.nTools
{
	#region SignatureVerificationException
	public class SignatureVerificationException : Exception
	{
		public SignatureVerificationException(string message) :
			base(message)
		{
		}
	}
	#endregion
	#region ListConverter
	public static class ListConverter
	{
		/// <summary>
		/// Builds a new List&lt;IBaseObj&gt; by passing each element through the identity converter
		/// ToBase, because a List&lt;T&gt; cannot be passed where a List&lt;IBaseObj&gt; is
		/// expected. An empty list gives an empty list, and a null list throws.
		/// </summary>
		public static List<IBaseObj> ToListOfBaseObj<T>(List<T> MyList) where T : IBaseObj
		{
			Converter<T, IBaseObj> converter = new Converter<T, IBaseObj>(ToBase);
            List<IBaseObj> objList = MyList.ConvertAll<IBaseObj>(converter);
			return objList;
		}
		private static IBaseObj ToBase<T>(T fromO) where T : IBaseObj
		{
			return fromO;
		}
	}
	#endregion
	#region HtmlValidation
   public class HtmlValidation
      {
         public static string[] ValidJavascript = { "__pdL", "openMML", "void(0)", "openInfoSnap" };
         /// <summary>
         /// Matches any tag, whether it is written with raw angle brackets or with the
         /// percent-encoded forms %3C and %3E.
         /// </summary>
         public static string RegExNone = @"((\%3C)|<)[^>]+((\%3E)|>)";
         /// <summary>
         /// Matches an opening or closing tag of the listed document-level elements, with the name
         /// in any case. The match is lazy up to the first &gt; or %3E, so one match does not run
         /// on into the next tag.
         /// </summary>
         public static string RegExLimited = "</?(?i:frameset|frame|meta|link|style|body|head|layer|xml|html|applet)(.|\\n)*?((\\%3E)|>)";
         /// <summary>
         /// Uses a wider tag list than RegExLimited, and the opening bracket may also be %3c. A
         /// second bracket straight after the first also counts, so text such as &lt;&lt; followed
         /// later by &gt; is matched.
         /// </summary>
         public static string RegExLimitedForRequestCheck = "(<|(\\%3c))/?(?i:a|div|table|td|tr|input|img|script|frameset|frame|iframe|embed|meta|link|style|body|head|layer|xml|html|applet|object|<|\\%3c)(.|\\n)*?((\\%3E)|>)";
         public static string RegExInvalidWordsForRequestCheck = "window\\.alert|msgbox\\(|\\.alert\\(|document.cookie";
         public static string RegExScript = "</?(?i:script)(.|\\n)*?((\\%3E)|>)";

         /// <summary>
         /// Because of (?s), the match may span lines. The look-behind needs an embed tag, or a
         /// param tag named src, followed by a src or value attribute and '='. The match itself is
         /// everything after that '=' through the next '&gt;'. It therefore begins with any space
         /// or quote that follows the '='.
         /// </summary>
         public static string RegExEmbed = "(?s)(?<=<(embed|param\\s+name\\s*=\\s*('|\")*src('|\")*)\\s[^<>]*?(src|value)\\s*?=)(.*?>)";
         /// <summary>
         /// Prefixes of allowed embed sources, with each host listed in both http and https form.
         /// The two entries that start with a slash are site-relative paths.
         /// </summary>
         public static string[] ValidEmbed = { "http://www.youtube.com", "https://www.youtube.com", "http://chipin.wms.chipin.com", "https://chipin.wms.chipin.com", "http://widget.chipin.com", "https://widget.chipin.com", "http://feeds.torsatec.org", "https://feeds.torsatec.org", "http://content.screencast.com", "https://content.screencast.com", "http://blip.tv", "https://blip.tv", "http://static.ning.com", "https://static.ning.com", "http://www.vimeo.com", "https://www.vimeo.com", "http://vimeo.com", "https://vimeo.com", "https://vhss-a.oddcast.com", "https://vhss-d.oddcast.com", "http://vhss-a.oddcast.com", "http://vhss-d.oddcast.com", "http://www.flickr.com", "https://www.flickr.com", "http://www.ustream.tv", "https://www.ustream.tv", "http://voicethread.com", "https://voicethread.com", "http://static.issuu.com", "https://static.issuu.com", "http://widgets.clearspring.com", "https://widgets.clearspring.com", "http://ed.voicethread.com", "https://ed.voicethread.com", "/ftpimages/", "/podium/", "http://video.google.com", "https://video.google.com", "http://video.nationalgeographic.com", "https://video.nationalgeographic.com", "http://www3.caldavio.org", "https://www3.caldavio.org", "http://twitter.com", "https://twitter.com", "http://www.twitter.com", "https://www.twitter.com", "http://static.twitter.com", "https://static.twitter.com", "http://www.zalbelorschoolmedia.com", "https://www.zalbelorschoolmedia.com", "http://video.ted.com", "https://video.ted.com", "http://gannett.a.mms.mavenapps.net", "https://gannett.a.mms.mavenapps.net", "http://news.bbc.co.uk", "https://news.bbc.co.uk", "http://www.teachertube.com", "https://www.teachertube.com", "http://embed.wistia.com", "https://embed.wistia.com", "http://widgetserver.com", "https://widgetserver.com", "http://widgetserver.com", "https://widgetserver.com", "http://www.cbs.com", "https://www.cbs.com", "http://s.wsj.net", "https://s.wsj.net", "http://cdn.smugmug.com", "https://cdn.smugmug.com", "http://cnettv.cnet.com/", "https://cnettv.cnet.com/", "http://www.xtranormal.com", "https://www.xtranormal.com", "http://clear.msu.edu", "https://clear.msu.edu" };
         public static string RegExIFrame = "(?s)(?<=<iframe\\s[^<>]*?src\\s*?=)(.*?>)";
         public static string[] ValidIFrame = { "http://maps.google.com", "https://maps.google.com", "http://maps.google.co.uk", "https://maps.google.co.uk/", "http://yearbookavenue.jostens.com", "https://yearbookavenue.jostens.com", "/ftpimages/", "/podium/", "http://www.msnbc.msn.com", "https://www.msnbc.msn.com", "http://spreadsheets.google.com/", "https://spreadsheets.google.com" };

         /// <summary>
         /// Each entry is compared as a literal substring, so every spelling, including the
         /// entity-escaped and percent-escaped ones, must stay exactly as written.
         /// </summary>
         public static string[] InvalidScriptReferences = { "document.cookie", "document.location", "document.form", "document.url", "document.referrer", "document.write", "document.body", "document.attach", "document.create", "document.exec", "window.attach", "window.location", "window.navigate", "window.execScript", "window.setInterval", "window.setTimeout", "eval(", "vbscript:", "mocha:", "livescript:", "behavior:", "expression(", "<!--#", "%6A%61%76%61%73%63%72%69%70%74", "&#x6A&#x61&#x76&#x61&#x73&#x63&#x72&#x69&#x70&#x74", "&#x6A;&#x61;&#x76;&#x61;&#x73;&#x63;&#x72;&#x69;&#x70;&#x74;", "&#106&#97&#118&#97&#115&#99&#114&#105&#112&#116", "&#106;&#97;&#118;&#97;&#115;&#99;&#114;&#105;&#112;&#116;", "&#0000106&#0000097&#0000118&#0000097&#0000115&#0000099&#0000114&#0000105&#0000112&#0000116", "amF2YXNjcmlwdA==", "&#x09;", "&#x0A;", "&#x0D;", "globalEval(", "atob(", "onerror" };
         
		 /// <summary>
		 /// Returns the link to use, or an empty string when the input is rejected. The exact,
		 /// case-sensitive word back is returned unchanged. Any text containing javascript: in any
		 /// letter case is rejected. Text that starts with one slash, whose next character is not a
		 /// slash, backslash or quote, and that has no parentheses, is kept as a relative link,
		 /// e.g. /news/list.aspx. Anything else must parse as an absolute http or https Uri.
		 /// </summary>
		 public static string ValidateBackLink(string lnkStr)
		 {
             //Allow the user to provide a simple word back
            //Otherwise attempt to create a Uri and validate that it is either relative or absolute http(s)
            string tmp = lnkStr;
            // Every rejection ends in the catch below and yields an empty string. This includes
            // the thrown exceptions, the UriFormatException from an empty string or from text with
            // no scheme, and the NullReferenceException from a null input.
            try
            {
                if ((lnkStr != "back"))
                {
                    if ((lnkStr.IndexOf("javascript:", StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        throw new Exception("BackLink contains  [javascript:]");
                    }
                    Regex regExpr = new Regex("^(\\/)([^\\/\\\\'\\\"])([^\\(\\)])*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                    Uri tmpUri;
                    if ((regExpr.IsMatch(lnkStr)))
                    {
                        tmpUri = new Uri(lnkStr, UriKind.Relative);
                    }
                    else
                    {
                        tmpUri = new Uri(lnkStr);
                        if (tmpUri.Scheme != Uri.UriSchemeHttp && tmpUri.Scheme != Uri.UriSchemeHttps)
                        {
                            throw new Exception("BackLink scheme not supported");
                        }
                    }

                    // An absolute link comes back in the canonical form given by Uri.ToString, so
                    // the result can differ from the input. For example, the scheme and host are
                    // lowercased and a slash is added after a bare host.
                    tmp = tmpUri.ToString();
                }
              }
              catch (Exception)
              {
                  tmp = String.Empty;
              }
                return tmp;
           }
    }
	#endregion
	#region RepositoryBrowserAjaxCommand
	/// <summary>
	/// Expected text: arguments joined by '_', then optional '$'-separated key=value criteria
	/// ending with '$'. For example, Link_Doc_42$status=new$page=2$ gives the arguments Link, Doc
	/// and 42, and the criteria status=new and page=2.
	/// </summary>
	public class RepositoryBrowserAjaxCommand
	{
		/// <summary>
		/// Each enum names argument positions for one command kind, counting from 0 for the command
		/// name. So LinkArguments.ExternalId is 2, and this[(int)LinkArguments.ExternalId] reads
		/// the third argument.
		/// </summary>
		public enum LinkArguments
		{
			TopLevelCommand = RepositoryBrowserAjaxCommand._TopLevelCommand,
			ObjectType,
			ExternalId,
			InternalId
		}
		public enum UnlinkArguments
		{
			TopLevelCommand = RepositoryBrowserAjaxCommand._TopLevelCommand,
			ObjectType,
			InternalId
		}
		public enum ObjectArguments
		{
			TopLevelCommand = RepositoryBrowserAjaxCommand._TopLevelCommand,
			ObjectType,
			MatchStatus
		}
		public enum FindArguments
		{
			TopLevelCommand = RepositoryBrowserAjaxCommand._TopLevelCommand,
			ObjectType,
			ExternalId
		}
		public enum FilterArguments
		{
			TopLevelCommand = RepositoryBrowserAjaxCommand._TopLevelCommand,
			ObjectType,
			MatchStatus,
			PageNumber
		}
		public enum DetailArguments
		{
			TopLevelCommand = RepositoryBrowserAjaxCommand._TopLevelCommand,
			InternalId,
			ExternalId
		}
		public const int _TopLevelCommand = 0;
		private readonly string _cmd;
		private readonly List<string> _commandArguments;
		private readonly Dictionary<string, string> _filterCriteria;
		/// <summary>
		/// Parsing runs inside the constructor through virtual methods. An override of
		/// PopulateCommandArguments or PopulateFilterCriteria therefore runs before the derived
		/// constructor body has set any fields.
		/// </summary>
		public RepositoryBrowserAjaxCommand(string cmd)
		{
			this._cmd = cmd;
			this._commandArguments = new List<string>();
			this._filterCriteria = new Dictionary<string, string>();
			this.ParseCommand();
		}
		public Dictionary<string, string> FilterCriteria
		{
			get
			{
				return this._filterCriteria;
			}
		}
		public List<string> CommandArguments
		{
			get
			{
				return this._commandArguments;
			}
		}
		public string this[int index]
		{
			get
			{
				return this._commandArguments[index];
			}
		}
		public bool HasCommandArgs
		{
			get
			{
				return this.CommandArguments.Count > 0;
			}
		}
		public bool HasFilterCriteria
		{
			get
			{
				return this.FilterCriteria.Keys.Count > 0;
			}
		}
		private void ParseCommand()
		{
			this.FilterCriteria.Clear();
			this.CommandArguments.Clear();
			List<string> list = new List<string>();
			string text;
			if (this._cmd.IndexOf('$') < 0)
			{
				list.Clear();
				text = this._cmd;
			}
			else
			{
				// Splitting Link_Doc_42$status=new$page=2$ gives four parts: Link_Doc_42,
				// status=new, page=2, and an empty part after the final '$'. The first part
				// becomes the argument text and the last is dropped, which leaves only the
				// criteria.
				list.AddRange(this._cmd.Split('$'.ToString().ToCharArray()));
				text = list[0];
				list.RemoveAt(0);
				list.RemoveAt(list.Count - 1);
			}
			if (!string.IsNullOrEmpty(text))
			{
				this.PopulateCommandArguments(text);
			}
			if (list.Count > 0)
			{
				this.PopulateFilterCriteria(list);
			}
		}
		protected virtual void PopulateCommandArguments(string cmd)
		{
			this.CommandArguments.AddRange(cmd.Split('_'.ToString().ToCharArray()));
		}
		/// <summary>
		/// Each non-empty segment is split on '='. The key is kept as written, and the value is
		/// URL-decoded, so name=a%20b gives a b. Values are URL-encoded when written out, so '=' or
		/// '$' inside a value does not break this split. Dictionary.Add throws on a repeated key.
		/// </summary>
		protected virtual void PopulateFilterCriteria(List<string> fc)
		{
			using (List<string>.Enumerator enumerator = fc.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string current = enumerator.Current;
					if (!string.IsNullOrEmpty(current))
					{
						string[] array = current.Split('='.ToString().ToCharArray());
						this.FilterCriteria.Add(array[0], global::System.Web.HttpUtility.UrlDecode(array[1]));
					}
				}
			}
		}
		/// <summary>
		/// Rebuilds text in the same format that ParseCommand reads, e.g. Link_Doc_42$status=new$,
		/// so the result can be parsed again. Criteria appear in the dictionary's enumeration
		/// order.
		/// </summary>
		public override string ToString()
		{
			return this.GetCommandArgString() + this.GetFilterCriteriaString();
		}
		public string GetFilterCriteriaString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (this.HasFilterCriteria)
			{
				foreach (KeyValuePair<string, string> current in this.FilterCriteria)
				{
					stringBuilder.AppendFormat("${0}={1}", current.Key, global::System.Web.HttpUtility.UrlEncode(current.Value));
				}
				stringBuilder.Append("$");
			}
			return stringBuilder.ToString();
		}
		/// <summary>
		/// Return command arguments as _ separated list
		/// </summary>
		/// <returns></returns>
		public string GetCommandArgString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			if (this.HasCommandArgs)
			{
				using (List<string>.Enumerator enumerator = this.CommandArguments.GetEnumerator())
				{
					while (enumerator.MoveNext())
					{
						string current = enumerator.Current;
						stringBuilder.Append(current + "_");
					}
					// Drops the '_' appended after the last argument. This line runs only when at
					// least one argument was appended, so the length here is never zero.
					stringBuilder.Remove(stringBuilder.Length - 1, 1);
				}
			}
			return stringBuilder.ToString();
		}
	}
	#endregion
	#region SpecialListDatasource_Integer
	public class SpecialFirstElementList_Integer : SpecialFirstElementList<int>
	{
		protected override bool IsEmpty(int value)
		{
			return value == 0;
		}
		protected override int EmptyValue()
		{
			return 0;
		}
	}
	#endregion
	#region SpecialListDatasource_NullableInteger
	/// <summary>
	/// Here null is the empty test and the empty value, so 0 counts as a real entry, unlike in
	/// SpecialFirstElementList_Integer.
	/// </summary>
	public class SpecialFirstElementList_NullableInteger : SpecialFirstElementList<int?>
	{
		protected override bool IsEmpty(int? value)
		{
			return !value.HasValue;
		}
		protected override int? EmptyValue()
		{
			return null;
		}
	}
	#endregion
	#region SpecialListDatasource_String
	/// <summary>
	/// Both null and the empty string count as empty, and the empty value returned is the empty
	/// string, not null.
	/// </summary>
	public class SpecialFirstElementList_String : SpecialFirstElementList<string>
	{
		protected override bool IsEmpty(string value)
		{
			return string.IsNullOrEmpty(value);
		}
		protected override string EmptyValue()
		{
			return "";
		}
	}
	#endregion
	#region SpecialListDatasource_PhotoSet
	public class SpecialFirstElementList_PhotoSet : SpecialFirstElementList<PhotoItem>
	{
		protected override bool IsEmpty(PhotoItem value)
		{
			return value == null || value.isEmpty();
		}
		protected override PhotoItem EmptyValue()
		{
			return null;
		}
	}
	#endregion
}
