/*
 * Splits a visitor's search text into four groups: required words, one quoted phrase, OR
 * alternatives and excluded words. The constructor runs ParseQuery, which cuts each group out of a
 * working copy in a fixed order, so later steps never see text an earlier step already claimed.
 * FullQuery rebuilds a normalized query string and QueryXml turns the groups into the XML that
 * goes with a search. HightlightText and ShortenText reuse the same groups to bold matches and cut
 * a result down to a snippet. Every group setter removes asterisks, so no stored group ever
 * contains one.
 */
namespace sellaRel.nSearch
{
	using System;
	using System.Linq;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Xml;
	using System.Xml.Serialization;
	using System.IO;
	using System.Runtime.Serialization;
	using Microsoft.VisualBasic;

	[DataContract()]
	public class cQueryParser
	{
		private string _AllWords;
		private string _ExactPhrase;
		private string _OrWords;
		private string _NoneWords;
		private string _ErrorMessage;
		[DataMember()]
		public string AllWords { 
			get
			{
				return _AllWords;
			}
			set
			{
				_AllWords = CleanWords(value);
			}
		}
		[DataMember()]
		public string ExactPhrase { 
			get
			{
				return _ExactPhrase;
			}
			set
			{
				_ExactPhrase = CleanWords(value);
			}
		}
		[DataMember()]
		public string OrWords { 
			get
			{
				return _OrWords;
			}
			set
			{
				_OrWords = CleanWords(value);
			}
		}
		[DataMember()]
		public string NoneWords { 
			get
			{
				return _NoneWords;
			}
			set
			{
				_NoneWords = CleanWords(value);
			}
		}
		/// <summary>
		/// Empty after a normal parse. It is set only when the whole query is a single asterisk.
		/// </summary>
		[DataMember()]
		public string ErrorMessage
		{
			get
			{
				return _ErrorMessage;
			}
		}
		
		public cQueryParser(string SearchQuery)
		{
			ParseQuery(SearchQuery);
		}
		
		/// <summary>
		/// A worked example is the query "field trip" math -test a OR b. It gives ExactPhrase
		/// "field trip", NoneWords "test", OrWords "a b" and AllWords "math".
		/// </summary>
		public void ParseQuery(string SearchQuery)
		{
			string tmpQuery = SearchQuery;
			_ErrorMessage = string.Empty;
			// Only a query that is just "*" is reported. Asterisks anywhere else are removed
			// silently by the setters.
			if (tmpQuery.Trim() == "*")
			{
				tmpQuery = string.Empty;
				_ErrorMessage = "\"*\" is not a valid search character.";
			}
			
			// The groups are reset through their setters first, so that calling ParseQuery again
			// on the same instance starts clean. NoneWords is built with +=, so without this reset
			// it would keep words from the previous query.
			AllWords = string.Empty;
			ExactPhrase = string.Empty;
			OrWords = string.Empty;
			NoneWords = string.Empty;
			
			// Get Exact phrase in double quotes
			Match m = Regex.Match(tmpQuery, "\"([^\"]*)\"");
			// Only the first quoted pair becomes the phrase. Any later quoted text stays in the
			// working copy, quotes included.
			if (m != null && m.Success)
			{
				ExactPhrase = m.Groups[1].Value;
				tmpQuery = tmpQuery.Replace(m.Value, "");
			}
			
			// Get noneWords
			foreach (Match m1 in Regex.Matches(tmpQuery, @"\s-\S*"))
			{
				// The pattern needs whitespace before the hyphen. So "x-ray" and a "-word" at the
				// very start of the query are never exclusions, and a bare " -" is skipped.
				if (m1.Value != " -")
				{
					if (!string.IsNullOrEmpty(NoneWords))
					{
						NoneWords += " ";
					}
					NoneWords += m1.Value.Replace(" -", "");
					tmpQuery = Regex.Replace(tmpQuery, Regex.Escape(m1.Value) + @"(?!\S)", "");
				}
			}

			// remove non-alphanumeric or $ word
			tmpQuery = Regex.Replace(tmpQuery, @" [^a-zA-Z0-9$ ] ", " ", RegexOptions.IgnoreCase | RegexOptions.Multiline);
			// Get OR words
			if (tmpQuery.ToLower().IndexOf(" or ") > -1)
			{
				int firstIndex = tmpQuery.ToLower().IndexOf(" or ");
				int lastIndex = tmpQuery.ToLower().LastIndexOf(" or ");
				// All OR words are taken as one span, from the word before the first " or " to the
				// word after the last one. In the example, preFirst is the text up to "a ", orPart
				// is " OR ", and postLast starts at "b". That gives "a OR b", which is then cut
				// out of the working copy.
				String preFirst = tmpQuery.Substring(0, firstIndex + 1);
				String orPart = tmpQuery.Substring(firstIndex, lastIndex - firstIndex + 4);
				String postLast = tmpQuery.Substring(lastIndex + 4);
				if (!string.IsNullOrEmpty(preFirst))
				{
					var parts = preFirst.Trim().Split(' '.ToString().ToCharArray());
					preFirst = parts[parts.Length - 1];
				}
				if (!string.IsNullOrEmpty(postLast))
				{
					var parts = postLast.Trim().Split(' '.ToString().ToCharArray());
					postLast = parts[0];
				}

				OrWords = preFirst + orPart + postLast;
				tmpQuery = tmpQuery.Replace(OrWords, "");
				OrWords = Regex.Replace(OrWords, @"\sOR\s", " ", RegexOptions.IgnoreCase);
				// A second pass catches an OR that the first pass skipped because a space was
				// already used by the previous match. For example, "a OR OR b" becomes "a OR b"
				// after the first pass and "a b" after the second.
				OrWords = Regex.Replace(OrWords, @"\sOR\s", " ", RegexOptions.IgnoreCase);

			}

			// Whatever is left after all the cuts becomes the required words.
			AllWords = tmpQuery.Trim();
		}

		/// <summary>
		/// Builds the groups in a fixed order: required words, the quoted phrase, words joined by
		/// OR, then each excluded word with a leading "-". The example parses back to: math "field
		/// trip" a OR b -test. An empty result means nothing searchable was entered.
		/// </summary>
		public string FullQuery()
		{
			string output = string.Empty;

			if (!string.IsNullOrEmpty(AllWords))
			{
				output = AllWords;
			}
			if (!string.IsNullOrEmpty(ExactPhrase))
			{
				if (!string.IsNullOrEmpty(output))
				{
					output += " ";
				}
				output += "\"" + ExactPhrase + "\"";
			}
			if (!string.IsNullOrEmpty(OrWords))
			{
				if (!string.IsNullOrEmpty(output))
				{
					output += " ";
				}
				output += OrWords.Replace(" ", " OR ");
			}
			if (!string.IsNullOrEmpty(NoneWords))
			{
				if (!string.IsNullOrEmpty(output))
				{
					output += " ";
				}
				output += "-" + NoneWords.Replace(" ", " -");
			}

			return output;
		}

		/// <summary>
		/// For the example, this produces &lt;search&gt;&lt;type t="a"&gt;&lt;w
		/// v="math"/&gt;&lt;/type&gt;&lt;type t="e"&gt;&lt;w v="field
		/// trip"/&gt;&lt;/type&gt;&lt;type t="o"&gt;…&lt;/type&gt;&lt;type t="n"&gt;&lt;w
		/// v="test"/&gt;&lt;/type&gt;&lt;/search&gt;. There is no XML declaration, and a group with
		/// no words writes no type element.
		/// </summary>
		public string QueryXml()
		{
			XmlWriterSettings objXmlSettings = new System.Xml.XmlWriterSettings();
			objXmlSettings.CheckCharacters = true;
			objXmlSettings.CloseOutput = true;
			objXmlSettings.OmitXmlDeclaration = true;

			StringBuilder sBuilder = new StringBuilder(string.Empty);
			//Create an XmlWriter to create the Xml content
			using (XmlWriter xWriter = XmlWriter.Create(sBuilder, objXmlSettings))
			{
				xWriter.WriteStartElement("search");
				
				if (!string.IsNullOrEmpty(AllWords))
				{
					xWriter.WriteStartElement("type");
					xWriter.WriteAttributeString("t", "a");
					foreach (string wordItem in AllWords.Split(' '.ToString().ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
					{
						xWriter.WriteStartElement("w");
						xWriter.WriteAttributeString("v", wordItem);
						xWriter.WriteEndElement();
					}
					xWriter.WriteEndElement();
				}
				
				if (!string.IsNullOrEmpty(ExactPhrase))
				{
					xWriter.WriteStartElement("type");
					xWriter.WriteAttributeString("t", "e");
					// The phrase stays as a single w element rather than being split into words.
					xWriter.WriteStartElement("w");
					xWriter.WriteAttributeString("v", ExactPhrase);
					xWriter.WriteEndElement();
					xWriter.WriteEndElement();
				}
				
				if (!string.IsNullOrEmpty(OrWords))
				{
					xWriter.WriteStartElement("type");
					xWriter.WriteAttributeString("t", "o");

					foreach (string wordItem in OrWords.Split(' '.ToString().ToCharArray()))
					{
						xWriter.WriteStartElement("w");
						xWriter.WriteAttributeString("v", wordItem);
						xWriter.WriteEndElement();
					}
					xWriter.WriteEndElement();
				}
				
				if (!string.IsNullOrEmpty(NoneWords))
				{
					xWriter.WriteStartElement("type");
					xWriter.WriteAttributeString("t", "n");

					foreach (string wordItem in NoneWords.Split(' '.ToString().ToCharArray()))
					{
						xWriter.WriteStartElement("w");
						xWriter.WriteAttributeString("v", wordItem);
						xWriter.WriteEndElement();
					}
					xWriter.WriteEndElement();
				}
				
				xWriter.WriteEndElement();
				
				xWriter.Close();
			}

			return sBuilder.ToString();
		}

		private string CleanWords(string input)
		{
			return input.Replace("*", "");
		}

		/// <summary>
		/// Wraps every case-insensitive match in &lt;b&gt; tags. The lookahead (?![^&lt;]*&gt;)
		/// skips text that is followed by '&gt;' before any '&lt;', which is text inside a tag.
		/// Matches are substrings, so "art" is also bolded inside "party". The quoted phrase is
		/// bolded last.
		/// </summary>
		public string HightlightText(string input)
		{
			string outputText = input;
			if (!string.IsNullOrEmpty(AllWords))
			{
				// A single-letter word "b" is handled before the other words, while the text still
				// has no <b> tags from this method. Inside the loop it is then skipped.
				if (AllWords.Split(' ').Any(w => w.ToLower() == "b"))
				{
					outputText = Regex.Replace(outputText, @"(?![^<]*>)(" + Regex.Escape("b") + ")", "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				}
				foreach (string wordItem in AllWords.Split(' '.ToString().ToCharArray()))
				{
					if (wordItem.ToLower() != "b" && wordItem.Length > 0)
					{
						outputText = Regex.Replace(outputText, @"(?![^<]*>)(" + Regex.Escape(wordItem) + ")", "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
					}
				}
			}
			
			if (!string.IsNullOrEmpty(OrWords))
			{
				if (OrWords.Split(' ').Any(w => w.ToLower() == "b"))
				{
					outputText = Regex.Replace(outputText, @"(?![^<]*>)(" + Regex.Escape("b") + ")", "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
				}
				foreach (string wordItem in OrWords.Split(' '.ToString().ToCharArray()))
				{
					if (wordItem.ToLower() != "b" && wordItem.Length > 0)
					{
						outputText = Regex.Replace(outputText, @"(?![^<]*>)(" + Regex.Escape(wordItem) + ")", "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
					}
				}
			}
			
			if (!string.IsNullOrEmpty(ExactPhrase))
			{
				outputText = Regex.Replace(outputText, @"(?![^<]*>)(" + Regex.Escape(ExactPhrase) + ")", "<b>$1</b>", RegexOptions.IgnoreCase | RegexOptions.Multiline);
			}
			
			return outputText;
		}

		/// <summary>
		/// Removes tags, turns &amp;nbsp; into spaces and collapses runs of whitespace. It then
		/// cuts a window of about 300 characters around the first match found. Required words are
		/// tried first, then OR words, then the phrase. Text of 300 characters or less comes back
		/// whole.
		/// </summary>
		public string ShortenText(string input)
		{
			string output = input;
			int foundIndex = -1;

			// Strip out HTML
			output = Regex.Replace(output, @"<.*?>", " ", RegexOptions.Multiline);
			output = output.Replace("&nbsp;", " ");
			output = Regex.Replace(output, @"\s{2,}", " ", RegexOptions.Multiline);

			// Get first occurance in text
			if (!string.IsNullOrEmpty(AllWords))
			{
				foreach (string wordItem in AllWords.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
				{
					foundIndex = output.ToLower().IndexOf(wordItem.ToLower());
					if (foundIndex > -1)
					{
						break;
					}
				}
			}
			if (foundIndex == -1 && !string.IsNullOrEmpty(OrWords))
			{
				foreach (string wordItem in OrWords.Split(' '))
				{
					foundIndex = output.ToLower().IndexOf(wordItem.ToLower());
					if (foundIndex > -1)
					{
						break;
					}
				}
			}
			if (foundIndex == -1 && !string.IsNullOrEmpty(ExactPhrase))
			{
				foundIndex = output.ToLower().IndexOf(ExactPhrase.ToLower());
			}

			// How long is total content
			int MaxContentLength = 300;

			if (output.Length > MaxContentLength)
			{
				// Take a 1000-character text. A match at 900 is past 700, so the snippet is "..."
				// plus the last 300 characters. A match at 400 starts the snippet 50 characters
				// earlier, at 350. A match at 20, or no match at all, keeps the start. Anything
				// still over 300 characters is then cut to 300 and ends with " ...".
				if (foundIndex > (output.Length - MaxContentLength))
				{
					output = "..." + Strings.Right(output, MaxContentLength);
				}
				else if (foundIndex > 50)
				{
					output = "... " + output.Substring(foundIndex - 50);
				}
				if (output.Length > MaxContentLength)
				{
					output = Strings.Left(output, MaxContentLength) + " ...";
				}
			}

			return output;
		}
	}
}
