// Stand-in for Tamir.SharpSsh.jsch: the error SshExec raises when a session cannot be opened or used.
using System;

namespace Tamir.SharpSsh.jsch
{
    public class JSchException : Exception
    {
        public JSchException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
