/*
 * Loader job stages, declared from Created through file, bundle and asset steps to Done.
 */
namespace PWD
{
    public enum JobState
    {
        Created,
        LoadingFromFile,
        GettingBundle,
        CreatingAsset,
        Done
    }
}
