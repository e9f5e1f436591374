// Replacement for WinSCP's .NET assembly: the members that Methods calls, doing the FTP work through FluentFTP.
using System;
using System.Collections.Generic;
using System.Linq;
using FluentFTP;

namespace WinSCP
{
    public enum Protocol { Ftp }

    public enum TransferMode { Binary }

    public class SessionOptions
    {
        public Protocol Protocol { get; set; }
        public string HostName { get; set; }
        public string UserName { get; set; }
    }

    public class TransferOptions
    {
        // FluentFTP transfers in binary mode by default, the only mode the program asks for.
        public TransferMode TransferMode { get; set; }
    }

    public class RemoteFileInfo
    {
        public string Name { get; set; }
        // '-' for a file, 'D' for a folder.
        public char FileType { get; set; }
        public DateTime LastWriteTime { get; set; }
    }

    public class RemoteDirectoryInfo
    {
        public IList<RemoteFileInfo> Files { get; set; }
    }

    public class TransferOperationResult
    {
        internal Exception Error;

        public void Check()
        {
            if (Error != null)
            {
                throw new InvalidOperationException("Transfer failed: " + Error.Message, Error);
            }
        }
    }

    public class Session : IDisposable
    {
        private FtpClient client;

        public void Open(SessionOptions sessionOptions)
        {
            // The password is always empty here, whereas WinSCP's SessionOptions carries a
            // Password that Open uses.
            client = new FtpClient(sessionOptions.HostName, sessionOptions.UserName, "");
            client.Connect();
        }

        public RemoteDirectoryInfo ListDirectory(string path)
        {
            return new RemoteDirectoryInfo
            {
                Files = client.GetListing(path).Select(item => new RemoteFileInfo
                {
                    Name = item.Name,
                    FileType = item.Type == FtpObjectType.Directory ? 'D' : '-',
                    LastWriteTime = item.Modified,
                }).ToList()
            };
        }

        // A localPath that ends in a separator is a folder that receives the file under its remote name.
        public TransferOperationResult GetFiles(string remotePath, string localPath, bool remove, TransferOptions options)
        {
            // The remove flag and the transfer options are ignored, so the source stays on the
            // server, whereas WinSCP deletes it when remove is true.
            if (localPath.EndsWith("\\") || localPath.EndsWith("/"))
            {
                localPath += remotePath.Substring(remotePath.LastIndexOf('/') + 1);
            }
            TransferOperationResult result = new TransferOperationResult();
            try
            {
                if (client.DownloadFile(localPath, remotePath) != FtpStatus.Success)
                {
                    result.Error = new Exception("could not download " + remotePath);
                }
            }
            catch (Exception e)
            {
                result.Error = e;
            }
            return result;
        }

        public void Dispose()
        {
            if (client != null)
            {
                client.Dispose();
            }
        }
    }
}
