using Xunit;

// All game state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
