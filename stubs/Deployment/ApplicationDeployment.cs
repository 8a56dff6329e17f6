// Stand-in for System.Deployment.Application: this program is never a network (ClickOnce) install.
namespace System.Deployment.Application
{
    public sealed class ApplicationDeployment
    {
        private ApplicationDeployment()
        {
        }

        public static bool IsNetworkDeployed
        {
            get { return false; }
        }
    }
}
