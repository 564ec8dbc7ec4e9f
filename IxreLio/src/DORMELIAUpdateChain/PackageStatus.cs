/*
 * Lists the three states a package can have: actual, needing install, or needing update.
 */
namespace IxreLio.DORMELIAUpdateChain
{
    public enum PackageStatus
    {
        Actual, NeedInstall, NeedUpdate
    }
}
