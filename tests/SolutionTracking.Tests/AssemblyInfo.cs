using Xunit;

// Windows Forms wants one thread: the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
