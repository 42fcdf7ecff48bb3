using System;
using System.IO;

namespace telteZo.Helpers
{
    public static class FileCopyHelpers
    {
        private const int CHUNK = 1024 * 1024;

        /// <summary>
        /// Copies a file in chunks and reports the progress after each one. The callback can
        /// cancel (the partial copy is deleted), stop (the partial copy stays) or silence further
        /// reports. Both cancel and stop end in an <see cref="OperationCanceledException"/>.
        /// </summary>
        public static void CopyFile(FileInfo source, FileInfo destination, CopyFileOptions options, CopyFileCallback callback)
        {
            if (options.HasFlag(CopyFileOptions.FailIfDestinationExists) && destination.Exists)
            {
                throw new IOException($"The file '{destination.FullName}' exists.");
            }

            var action = CopyFileCallbackAction.Continue;
            using (var input = source.Open(FileMode.Open, FileAccess.Read, FileShare.Read))
            using (var output = destination.Open(FileMode.Create, FileAccess.Write, FileShare.None))
            {
                var total = input.Length;
                var buffer = new byte[CHUNK];
                int read;
                do
                {
                    read = input.Read(buffer, 0, buffer.Length);
                    output.Write(buffer, 0, read);
                    if (callback != null && action != CopyFileCallbackAction.Quiet)
                    {
                        action = callback(source, destination, null, total, output.Position);
                    }
                }
                while (read > 0 && output.Position < total && (action == CopyFileCallbackAction.Continue || action == CopyFileCallbackAction.Quiet));
            }

            if (action == CopyFileCallbackAction.Cancel)
            {
                destination.Delete();
            }

            if (action == CopyFileCallbackAction.Cancel || action == CopyFileCallbackAction.Stop)
            {
                throw new OperationCanceledException();
            }
        }
    }
}
