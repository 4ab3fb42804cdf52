using Xunit;

// The engine stand-in and SaveData are static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
