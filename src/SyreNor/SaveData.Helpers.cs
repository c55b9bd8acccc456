/*
 * Helpers for a form that writes mail data into PST stores: they resolve or create PST folder
 * paths with a folder class, turn HTML into plain text, read and clean strings, find tree nodes by
 * path, and pick the output directory and PST file name. The output folder chosen in
 * source_path_btn_Click is stored in _destinationPath, and getPSTPath builds each store path
 * inside it, so a folder must be chosen first. AddFolder uses the shared pst store. The cancel
 * handler and FormClosing both abort activeThread while it is running.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.IO.Compression;
using System.Net.Mime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Aspose.Email;
using Aspose.Email.Clients;
using Aspose.Email.Clients.Exchange.WebService;
using Aspose.Email.Exceptions.Clients;
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using CsvHelper;
using CsvHelper.Configuration;
using Microsoft.Win32;
using MRG.Controls.UI;
using Newtonsoft.Json;
using SyreNor;

namespace SyreNor
{
	/// <summary>
	/// Description of Save Process.
	/// </summary>
	public partial class SaveData : System.Windows.Forms.Form
	{
		public FolderInfo AddFolder(string folderPath, string FolderType)
		{
			// Every occurrence of this token is stripped before the path is split, so it never
			// appears in a folder name.
			while (folderPath.Contains("&AO8-"))
			{
				folderPath = folderPath.Replace("&AO8-", "");
			}
			// Both separators count, and empty segments are dropped, so "Inbox//Sub/" gives
			// ["Inbox","Sub"].
			string[] folderNames = folderPath.Split(new string[2] { "\\", "/" }, StringSplitOptions.RemoveEmptyEntries);
			// Known sent, drafts and deleted names map to IPF.Note, contacts names to IPF.Contact
			// and tasks names to IPF.Task. Any other value is passed on unchanged.
			if (FolderType == "Sent Items" || FolderType.ToLower().Contains("sent") || FolderType.ToLower().Contains("gesendet"))
			{
				FolderType = "IPF.Note";
			}
			else if (FolderType == "Drafts" || FolderType == "brouillons" || FolderType.ToLower().Contains("brouillons") || FolderType.ToLower().Contains("entw&apw-rfe"))
			{
				FolderType = "IPF.Note";
			}
			else if (FolderType == "Deleted Items" || FolderType == "éléments supprimés" || FolderType.ToLower().Contains("éléments supprimés"))
			{
				FolderType = "IPF.Note";
			}
			else if (FolderType == "Contacts" || FolderType == "Connecteur" || FolderType.ToLower().Contains("connecteur"))
			{
				FolderType = "IPF.Contact";
			}
			else if (FolderType == "Tasks" || FolderType == "tâches" || FolderType.ToLower().Contains("tâches"))
			{
				FolderType = "IPF.Task";
			}
			FolderInfo folderInfo = pst.RootFolder;
			foreach (string folderName in folderNames)
			{
				if (pst == null)
				{
					continue;
				}
				try
				{
					bool found = false;
					// There is no break, so if several children share the name, the last one
					// enumerated is used.
					foreach (FolderInfo item in folderInfo.EnumerateFolders())
					{
						if (item.DisplayName == folderName)
						{
							found = true;
							folderInfo = item;
						}
					}
					if (found)
					{
						continue;
					}
					// The class chosen here is kept in FolderType for the rest of the path. With
					// "Inbox/Sub" and an empty type, Inbox is created as IPF.Note, and Sub then
					// also gets IPF.Note without consulting the switch.
					if (folderName == "Archive")
					{
						FolderType = "IPF.Note";
					}
					else if (FolderType == "")
					{
						switch (folderName)
						{
						case "Inbox":
							FolderType = "IPF.Note";
							break;
						case "Journal":
							FolderType = "IPF.Journal";
							break;
						case "Sent Items":
							FolderType = "IPF.Note";
							break;
						case "Junk E-Mail":
							FolderType = "IPF.Note";
							break;
						case "Contacts":
							FolderType = "IPF.Contact";
							break;
						case "Deleted Items":
							FolderType = "IPF.Note";
							break;
						default:
							FolderType = "IPF.Note";
							break;
						}
					}
					// If creation throws, the error is swallowed and folderInfo stays at the last
					// level reached, so later segments are looked up or created under that level.
					folderInfo = folderInfo.AddSubFolder(folderName, FolderType);
				}
				catch
				{
				}
			}
			// Returns the deepest folder reached, which is the root when the path has no segments.
			return folderInfo;
		}

		/// <summary>
		/// Reads the whole file one character at a time, with UTF-8 as the default and a byte order
		/// mark taking precedence, and drops characters with code zero.
		/// </summary>
		private static string GetContent(string f)
		{
			string text = "";
			StreamReader streamReader = new StreamReader(f, Encoding.UTF8, detectEncodingFromByteOrderMarks: true);
			char c;
			do
			{
				c = (char)streamReader.Read();
				if (Convert.ToInt32(c) != 0)
				{
					text += c;
				}
			}
			while (!streamReader.EndOfStream);
			streamReader.Close();
			streamReader.Dispose();
			return text;
		}

		/// <summary>
		/// Makes a fixed series of regex passes. Comment markers and existing carriage returns are
		/// removed first, so the returns later put in for br, div, table, tr, td, li and dt tags
		/// are the only line breaks. Style and script blocks are removed across lines.
		/// </summary>
		public static string ConvertHtmlToText(string source)
		{
			string text = source.Replace("<!--", "");
			text = text.Replace("-->", "");
			text = text.Replace("\r", "");
			text = Regex.Replace(text, "(\\r)( )+", "");
			text = Regex.Replace(text, "(<div)", "\r\n$1", RegexOptions.IgnoreCase);
			// A run of whitespace followed by spaces becomes one space; for example, a newline
			// followed by three spaces becomes a single space.
			text = Regex.Replace(text, "(\\s)+( )+", " ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<style).*?</style>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(text, "<a\\s+href\\s*=\\s*(\"|')([a-zA-Z_0-9]+)(\"|')\\s*>", "[$1]", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<option[^>]*>(.*?)</option>", "$1", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<script).*?</script>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			text = Regex.Replace(text, "&amp;", "&", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&quot;", "\"", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<map[^>]*>(.*?)</map>", "", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<br[^>]*>)", "\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<li[^>]*>)", "\r ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "(<dt[^>]*>)", "\r ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "((<div[^>]*>)|(<div[^>]*>)|(<table[^>]*>))", "\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "((</div>)|(</div>)|(</table>))", "\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<applet[^>]*>(.*?)</applet>", "", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<form[^>]*>(.*?)</form>", "", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<noscript[^>]*>(.*?)</noscript>", "", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<frame [^>]*/>", " ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&lt;", "<", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&gt;", ">", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "&nbsp;", " ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<embed[^>]*/>", "/", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<", "<", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, ">", ">", RegexOptions.IgnoreCase);
			// A horizontal rule becomes a line of dashes between returns.
			text = Regex.Replace(text, "(<hr[^>]*>)", "\r----------------------------------------------------------------------------\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "((<tr[^>]*>)|(<th[^>]*>))", "\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<noframes[^>]*>(.*?)</noframes>", "", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<select[^>]*>(.*?)</select>", "", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "((</tr>)|(</tr>))", "\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "((<td[^>]*>))", "\r", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<param[^>]*>", " ", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<iframe[^>]*>(.*?)</iframe>", "", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "((</td>))", " ", RegexOptions.IgnoreCase);
			string pattern = "^(\\r)+";
			string text2 = "\r";
			// On its first pass, the loop turns each carriage return into CRLF.
			for (int i = 0; i < text.Length; i++)
			{
				text = text.Replace(pattern, "");
				text = text.Replace(text2, "\r\n");
				pattern = pattern + "<!--";
				text2 = text2 + "\r";
			}
			return text;
		}

		public string RemoveSpecialCharacters(string str)
		{
			// Removes every character that is not a lowercase letter, digit or space, and also any
			// "s" right after a quote. For example, "Tom's Q3" becomes "om 3", because uppercase
			// letters are removed too.
			return Regex.Replace(str, "(?:[^a-z0-9 ]|(?<=['\"])s)", "", RegexOptions.Compiled);
		}

		private string Base64Decode(string base64EncodedData)
		{
			// Invalid Base64 makes Convert.FromBase64String throw a FormatException. The decoded
			// bytes are read as UTF-8.
			byte[] bytes = Convert.FromBase64String(base64EncodedData);
			return Encoding.UTF8.GetString(bytes);
		}

		/// <summary>
		/// Expects an object array and returns its first element as a string, or an empty string
		/// for null.
		/// </summary>
		private static string ExcelFetch(object SheetDataIndex)
		{
			if (SheetDataIndex != null)
			{
				SheetDataIndex.GetType();
				return ((object[])SheetDataIndex)[0].ToString();
			}
			return "";
		}

		/// <summary>
		/// Searches depth-first, checking each node before its children, and compares FullPath,
		/// which is joined with the tree's path separator. Returns the first match, or null.
		/// </summary>
		public TreeNode GetNodeFromPath(TreeNodeCollection nodes, string path)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.FullPath == path)
				{
					return node;
				}
				TreeNode treeNode = null;
				if (node.Nodes.Count > 0)
				{
					treeNode = GetNodeFromPath(node.Nodes, path);
				}
				if (treeNode != null)
				{
					return treeNode;
				}
			}
			return null;
		}

		private void source_path_btn_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
			if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
			{
				_destinationPath = folderBrowserDialog.SelectedPath;
				// The timestamp uses the current culture's format. Colons, spaces and backslashes
				// are dropped, and slashes and dots become underscores, so each selection creates
				// a new FinalPSTs_ subfolder.
				string text = DateTime.Now.ToString();
				text = text.Replace(":", "");
				text = text.Replace(" ", "");
				text = text.Replace("\\", "");
				text = text.Replace("/", "_");
				text = text.Replace(".", "_");
				_destinationPath = Path.Combine(_destinationPath, "FinalPSTs_" + text);
				Directory.CreateDirectory(_destinationPath);
				txtDestination.Text = _destinationPath;
			}
		}

		public string getPSTPath(string SelectedFolder)
		{
			// When checked, the .msg and .eml extensions are removed and a running counter is
			// added. For example, "mail.eml" with storeCount 3 gives "mail_3", and the counter
			// moves to 4.
			if (checkBox2.Checked)
			{
				pstStoreName = DestinationStoreName;
				pstStoreName = pstStoreName.Replace(".msg", "");
				pstStoreName = pstStoreName.Replace(".eml", "");
				pstStoreName = pstStoreName + "_" + storeCount;
				storeCount++;
			}
			else
			{
				pstStoreName = DestinationStoreName;
			}
			string path = Path.Combine(_destinationPath, pstStoreName + ".pst");
			// A name already on disk gets a timestamp with colons, slashes, backslashes and spaces
			// removed.
			if (File.Exists(path))
			{
				string timeStamp = DateTime.Now.ToString();
				timeStamp = timeStamp.Replace(":", "");
				timeStamp = timeStamp.Replace("\\", "");
				timeStamp = timeStamp.Replace("/", "");
				timeStamp = timeStamp.Replace(" ", "");
				path = Path.Combine(_destinationPath, pstStoreName + timeStamp + ".pst");
			}
			// The chosen path is also kept in pstFilePath for the rest of the form.
			pstFilePath = path;
			return path;
		}

		private void start_convert_btn_Click(object sender, EventArgs e)
		{
			// This button asks to cancel. On Yes, it sets the cancel flag, aborts the worker and
			// closes the form.
			if (MessageBox.Show("Are you sure you want to cancel the migration?", pd.pd_title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
			{
				_counter = 1;
				dataExportCancelled = true;
				try
				{
					if (activeThread != null)
					{
						_ = activeThread.ThreadState;
						// The string comparison matches only the exact Running state, so a thread
						// in any other state, such as WaitSleepJoin, is not aborted.
						if (activeThread.ThreadState.ToString() == ThreadState.Running.ToString() && activeThread != null)
						{
							activeThread.Abort();
							// Clearing activeThread lets the FormClosing handler, which Close
							// raises, skip a second abort.
							activeThread = null;
						}
					}
				}
				catch
				{
				}
				Close();
			}
		}

		/// <summary>
		/// Also runs when the window is closed any other way, so a running worker is aborted then
		/// as well. Any exception from the abort is ignored.
		/// </summary>
		private void SaveData_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				if (activeThread != null)
				{
					_ = activeThread.ThreadState;
					if (activeThread.ThreadState.ToString() == ThreadState.Running.ToString() && activeThread != null)
					{
						activeThread.Abort();
						activeThread = null;
					}
				}
			}
			catch
			{
			}
		}
	}
}
