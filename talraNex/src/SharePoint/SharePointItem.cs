/*
 * Item subtype that adds the server-relative URL of a SharePoint entry to the base item data; the
 * two constructors differ only in whether size and last-modified time are passed to the base.
 */
using Alphaleonis.Win32.Filesystem;
using talraNex.SharePoint.Exceptions;
using System;
using File = Alphaleonis.Win32.Filesystem.File;

namespace talraNex.SharePoint
{
    public class SharePointItem : Item
    {
        public string ServerRelativeUrl { get; private set; }
        public SharePointItem(Client client, SharePointItem parent, string serverRelativeUrl, string relativePath, long size, DateTime timeLastModifiedUtc) : base(client, parent, relativePath, size, timeLastModifiedUtc)
        {
            ServerRelativeUrl = serverRelativeUrl;
        }

        public SharePointItem(Client client, SharePointItem parent, string serverRelativeUrl, string relativePath) : base(client, parent, relativePath)
        {
            ServerRelativeUrl = serverRelativeUrl;
        }

        /// <summary>
        /// Files render as URL, size and UTC modification time separated by tabs; every other item
        /// type renders as the URL alone.
        /// </summary>
        public override string ToString()
        {
            switch (ItemType)
            {
                case ItemType.File:
                    return string.Join("\t", new object[] { ServerRelativeUrl, Size, TimeLastModifiedUtc});
                default:
                    return ServerRelativeUrl;
            }
        }
    }
}
