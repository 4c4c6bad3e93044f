// The engine stand-in keeps its state in statics, as Unity's player does: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
