using Xunit;

// The tests share one running site and its seeded administrator.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
