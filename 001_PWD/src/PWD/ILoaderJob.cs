/*
 * A loader job that callers drive with Start and UnloadNow, and whose State, Name and Error they
 * read back.
 */
namespace PWD
{
    public interface ILoaderJob
    {
        void Start();

        void UnloadNow();

        JobState State { get; }

        string Name { get; }

        string Error { get; }
    }
}
