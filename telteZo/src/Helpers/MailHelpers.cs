/*
 * Opens the system's mail handler in three ways. The first builds a mailto URL from an address, a
 * subject and a body. The second fills a template file by plain text replacement, saves it in the
 * transient folder under a new GUID name and starts that file. The third shows a DragAttachments
 * form for the given files.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Alphaleonis.Win32.Filesystem;
using telteZo.Core;
using telteZo.Forms;

namespace telteZo.Helpers {
	public static class MailHelpers {
		public static void CreateEmail(string to = "", string subject = "", string body = "") {
			string url = @"mailto:";
			bool withAddress = !string.IsNullOrWhiteSpace(to);
			bool withSubject = !string.IsNullOrWhiteSpace(subject);
			bool withBody    = !string.IsNullOrWhiteSpace(body);

			if (withAddress)
			  url += to;
			// The '?' is added only when a subject or body follows, and '&' goes in only when both
			// do; subject "Hi" with no body gives "mailto:a@b?subject=Hi".
			if (withSubject || withBody)
			  url += '?';
			if (withSubject)
			  url += $"subject={WebHelpers.UrlEncode(subject)}";
			if (withBody) {
			  if (withSubject)
				  url += '&';
			  url += $"body={WebHelpers.UrlEncode(body)}";
			}

			Process.Start(url);
		}

		public static void CreateEmail(string template){
		  Process.Start(template);
		}

		public static void CreateEmail(string template, TupleList<string, string> data) {
		var encode = new UTF8Encoding(false);
		  string content = File.ReadAllText(template, encode);
		  foreach (var tuple in data) {
			  // Replacements run in list order on the already changed text, so a later key can
			  // match text inserted by an earlier value.
			  content = content.Replace(tuple.Item1, tuple.Item2);
		  }
		  // The template's extension is kept so the started file opens with the same associated
		  // program.
		  string target = Path.Combine(Paths.Transient, Guid.NewGuid().ToString() + Path.GetExtension(template));
		  File.WriteAllText(target, content, encode);
		  CreateEmail(target);
		}
		public static void ShowDragAttachments(IEnumerable<string> files) {
			var dragAttachments = new DragAttachments(files);
			dragAttachments.Show();
		}
	}
}
