// Stand-in for the Visual Studio Tools for Office deployment interfaces (Microsoft.VisualStudio.Tools.Applications.Deployment):
// the installer calls a post-deployment action with the add-in's folder and what it is doing.
namespace Microsoft.VisualStudio.Tools.Applications.Deployment
{
    public enum AddInInstallationStatus { InitialInstall, UpgradeInstall, Uninstall }

    public interface IAddInPostDeploymentAction
    {
        void Execute(AddInPostDeploymentActionArgs args);
    }

    public class AddInPostDeploymentActionArgs
    {
        public AddInPostDeploymentActionArgs(string addInPath, AddInInstallationStatus installationStatus)
        {
            AddInPath = addInPath;
            InstallationStatus = installationStatus;
        }

        public string AddInPath { get; private set; }
        public AddInInstallationStatus InstallationStatus { get; private set; }
    }
}
