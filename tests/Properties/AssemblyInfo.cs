using Xunit;

// The libraries and the editor keep static state (ObjectGraph's scan, the reflected assembly
// cache, IDE and formIDE.Model) and are not thread-safe, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
