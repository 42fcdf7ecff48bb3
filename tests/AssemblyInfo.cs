using Xunit;

// The add-in keeps its state in statics (settings, paths, the host application), so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
