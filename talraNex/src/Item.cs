using System;
using System.Text.RegularExpressions;

namespace talraNex
{
	/// <summary>
	/// Class describing an item on the File collaboration platform
	/// </summary>
	public class Item
	{
		/// <summary>
		/// Stored as given; separators are normalised only when RelativePath is read.
		/// </summary>
		private string relativePath;

		/// <summary>
		/// Client instance
		/// </summary>
		public Client Client { get; protected set; }

		/// <summary>
		/// Item type
		/// </summary>
		public ItemType ItemType { get; protected set; }

		/// <summary>
		/// Parent item
		/// </summary>
		public Item Parent { get; set; }

		/// <summary>
		/// Constructor for folders
		/// </summary>
		public Item(Client client, Item parent, string relativePath)
		{
			Client = client;
			// No size or time is passed, so folders keep Size 0 and TimeLastModifiedUtc at
			// DateTime.MinValue.
			ItemType = ItemType.Folder;
			Parent = parent;
			this.relativePath = relativePath;
		}

		/// <summary>
		/// Constructor for files
		/// </summary>
		/// <param name="client">Client instance</param>
		/// <param name="parent">Parent item</param>
		/// <param name="relativePath">Relative path of the file</param>
		/// <param name="size">Length of the file</param>
		/// <param name="timeLastModifiedUtc">Time of the last change</param>
		public Item(Client client, Item parent, string relativePath, long size, DateTime timeLastModifiedUtc)
		{
			Client = client;
			ItemType = ItemType.File;
			Parent = parent;
			this.relativePath = relativePath;
			Size = size;
			TimeLastModifiedUtc = timeLastModifiedUtc;
		}

		/// <summary>
		/// Relative path with backward and forward slashes replaced by the client's separator
		/// </summary>
		/// <remarks>
		/// This property is only read
		/// </remarks>
		public string RelativePath => Regex.Replace(relativePath, @"[\\/]", Client.RelativePathSeparator.ToString());


		/// <summary>
		/// Size of the item
		/// </summary>
		public long Size { get; protected set; }

		/// <summary>
		/// Time (UTC) of the last item change
		/// </summary>
		public DateTime TimeLastModifiedUtc { get; protected set; }

		/// <summary>
		/// String representation of the item
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Files print tab-separated path, size and time; folders print only the path.
			return ItemType == ItemType.File ? string.Join("\t", RelativePath, Size, TimeLastModifiedUtc) : $"{RelativePath}";
		}
	}
}
