/*
 * Turns comma-separated files into typed lists. Overloads take a temp-folder file name, a path or
 * a stream, and may pass the stream through an IStreamEncryptor to decrypt it. All of them end in
 * one TextFieldParser pass: the first record names the columns of a DataTable, later records
 * become its rows, and cCBO.FillList maps the table to T. A parallel family returns only the
 * header record.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using quateBex;
using quateBex.nBusObjInterfaces.nTools;
using quateBex.nDalInterfaces;
using Microsoft.VisualBasic.FileIO;

namespace sellaRel.nTools
{
	public class CSVFileReader
	{
		/// <summary>
		/// When true, data rows whose fields are all empty, such as ",,", are dropped. The header
		/// row is never skipped.
		/// </summary>
		public bool IgnoreBlankRows { get; set; }
		/// <summary>
		/// Static, so it affects every reader in the process. Any non-empty value replaces the
		/// configured temp folder.
		/// </summary>
		public static string TempFolderOverrideForTesting { get; set; }

		public cList<T> FillListFromTempFile<T>(string fileName)
		{
			return FillListFromTempFile<T>(fileName, null);
		}

		/// <summary>
		/// Read a CSV File from temp folder & load its data into a list of T
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="fileName"></param>
		/// <param name="encryptor">Used to decrypt the file (use the a FileEncryptor)</param>
		/// <returns></returns>
		public cList<T> FillListFromTempFile<T>(string fileName, IStreamEncryptor encryptor)
		{
			// If the setting is absent and no override is set, Path.Combine receives null and
			// throws ArgumentNullException.
			String tempFolderPath = ConfigurationManager.AppSettings["pdTempPhysicalPath"];
			if ( ! String.IsNullOrEmpty(TempFolderOverrideForTesting))
			{
				tempFolderPath = TempFolderOverrideForTesting;
			}
			return FillList<T>(Path.Combine(tempFolderPath, fileName), encryptor);
		}

		public cList<T> FillList<T>(string filePath)
		{
			return FillList<T>(filePath, null);
		}

		/// <summary>
		/// Read a CSV file, load its data into a list of T
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="filePath"></param>
		/// <param name="encryptor">Used to decrypt the file (use the a FileEncryptor)</param>
		/// <returns></returns>
		public cList<T> FillList<T>(string filePath, IStreamEncryptor encryptor)
		{
			// FileMode.Open requires the file to exist; otherwise FileNotFoundException is thrown.
			using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return FillList<T>(stream, encryptor);
			}
		}

		public cList<T> FillList<T>(Stream stream)
		{
			return FillList<T>(stream,null);
		}

		/// <summary>
		/// Read a file via a stream, load its data into a list of T
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="stream"></param>
		/// <param name="encryptor">Used to decrypt the file (use the a FileEncryptor)</param>
		/// <returns></returns>
		public cList<T> FillList<T>(Stream stream, IStreamEncryptor encryptor)
		{
			// With no encryptor, the caller's own stream is disposed when this block ends.
			using (Stream decryptedStream = encryptor != null ? encryptor.DecryptStream(stream) : stream)
			{
				using (var parser = new TextFieldParser(decryptedStream))
				{
					return FillList<T>(parser);
				}
			}
		}

		private cList<T> FillList<T>(TextFieldParser parser)
		{
			using (var table = new System.Data.DataTable())
			{
				// Commas are the only delimiter. TextFieldParser honours quotes by default, so a
				// quoted field that contains commas stays one field.
				parser.SetDelimiters(",");
				while (!parser.EndOfData)
				{
					// LineNumber is read before ReadFields because it reports the line about to be
					// read, which is 1 only for the header.
					bool firstRow = parser.LineNumber == 1L;
					string[] fields = parser.ReadFields();
					if (firstRow)
					{
						foreach (var field in fields)
						{
							table.Columns.Add(field);
						}
					}
					else
					{
						// For example, with IgnoreBlankRows set, the fields "", "" are skipped,
						// while "", "x" is kept.
						if (IgnoreBlankRows && ! fields.Any(f => !string.IsNullOrEmpty(f)))
						{
							continue;					
						}
						// All values are stored as strings, and conversion to T's property types
						// is left to cCBO.FillList. A row with more fields than there are columns
						// makes Rows.Add throw, while a shorter row leaves the remaining columns
						// as DBNull.
						table.Rows.Add(fields);
					}
				}
				// A file that has only a header, or no content at all, yields an empty list.
				return cCBO.FillList<T>(table.CreateDataReader());
			}
		}

		public cList<string> GetColumnNamesFromTempFile(string fileName)
		{
			return GetColumnNamesFromTempFile(fileName, null);
		}

		/// <summary>
		/// Read & return the first row of a CSV File from temp folder 
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="encryptor">Used to decrypt the file (use the a FileEncryptor)</param>
		/// <returns></returns>
		public cList<string> GetColumnNamesFromTempFile(string fileName, IStreamEncryptor encryptor)
		{
			String tempFolderPath = ConfigurationManager.AppSettings["pdTempPhysicalPath"];
			if (!String.IsNullOrEmpty(TempFolderOverrideForTesting))
			{
				tempFolderPath = TempFolderOverrideForTesting;
			}
			return GetColumnNames(Path.Combine(tempFolderPath, fileName), encryptor);
		}

		public cList<string> GetColumnNames(string filePath)
		{
			return GetColumnNames(filePath, null);
		}

		/// <summary>
		/// Read & return the first row of a CSV File 
		/// </summary>
		/// <param name="filePath"></param>
		/// <param name="encryptor">Used to decrypt the file (use the a FileEncryptor)</param>
		/// <returns></returns>
		public cList<string> GetColumnNames(string filePath, IStreamEncryptor encryptor)
		{
			using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				return GetColumnNames(stream, encryptor);
			}
		}

		public cList<string> GetColumnNames(Stream stream)
		{
			return GetColumnNames(stream, null);
		}

		/// <summary>
		/// Read & return the first row from a file via a stream
		/// </summary>
		/// <param name="stream"></param>
		/// <param name="encryptor">Used to decrypt the file (use the a FileEncryptor)</param>
		/// <returns></returns>
		public cList<string> GetColumnNames(Stream stream, IStreamEncryptor encryptor)
		{
			using (Stream decryptedStream = encryptor != null ? encryptor.DecryptStream(stream) : stream)
			{
				using (var parser = new TextFieldParser(decryptedStream))
				{
					return GetColumnNames(parser);
				}
			}
		}

		/// <summary>
		/// Reads only the first record, so the rest of the file is never parsed. Empty input
		/// returns an empty list.
		/// </summary>
		private cList<string> GetColumnNames(TextFieldParser parser)
		{
			var retVal = new cList<string>();
			parser.SetDelimiters(",");
			if ( ! parser.EndOfData)
			{
				retVal.AddRange( parser.ReadFields());
			}
			return retVal;
		}
	}
}
