/*
 * Message kinds numbered implicitly: Success 0, Warning 1, Error 2.
 */
using System.Windows.Forms;
namespace SplashScreenThreaded
{
    public enum TypeOfMessage
    {
        Success = 0,
        Warning,
        Error,
    }
}
