// The engine stand-in and the game's data are process-wide, as in the engine: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
