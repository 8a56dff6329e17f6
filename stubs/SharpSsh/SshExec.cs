// Stand-in for Tamir.SharpSsh.SshExec: runs one command per call over SSH.NET with password authentication on port 22.
using System;
using Renci.SshNet;
using Tamir.SharpSsh.jsch;

namespace Tamir.SharpSsh
{
    public class SshExec
    {
        private readonly string host;
        private readonly string user;
        private SshClient client;

        public string Password;

        public SshExec(string host, string user)
        {
            this.host = host;
            this.user = user;
        }

        public void Connect()
        {
            Close();
            try
            {
                client = new SshClient(host, 22, user, Password ?? "");
                client.Connect();
            }
            catch (Exception ex)
            {
                Close();
                throw new JSchException("Connection to " + user + "@" + host + " failed: " + ex.Message, ex);
            }
        }

        public string RunCommand(string command)
        {
            if (client == null || !client.IsConnected)
                throw new JSchException("Not connected to " + host, null);
            using (SshCommand cmd = client.CreateCommand(command))
            {
                return cmd.Execute();
            }
        }

        public void Close()
        {
            if (client == null)
                return;
            if (client.IsConnected)
                client.Disconnect();
            client.Dispose();
            client = null;
        }
    }
}
