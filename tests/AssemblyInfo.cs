using Xunit;

// The add-in keeps its state in statics (settings, paths, the host application), so the tests run one after another,
// on one thread (the thread of its windows).
[assembly: CollectionBehavior(DisableTestParallelization = true, MaxParallelThreads = 1)]

// Before each test, dialogs an earlier test waited for in vain are no longer waited for.
[assembly: Tests.Start.AddInHost.ForgetPendingForms]
