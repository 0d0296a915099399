// The engine stand-in keeps static state (assets, events, mouse, window): tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
